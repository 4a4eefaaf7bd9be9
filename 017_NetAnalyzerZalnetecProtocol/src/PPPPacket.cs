/*
 * Decodes a PPP protocol field whose length is variable. The constructor measures that length
 * once, by scanning for the first byte with its low bit set. HeadLength, Protocol and PayloadData
 * all depend on the stored length.
 */
using System;
using System.Linq;
using NetAnalyzer.Utils.PacketUtils;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// 点对点协议类
    /// </summary>
    public class PPPPacket
    {
        public byte[] rawData { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data"></param>
        public PPPPacket(byte[] data)
        {
            rawData = data;
            // This must run after rawData is set, because the scan reads it.
            SetPPP_HeadLength();
        }

        /// <summary>
        /// 设置头部长度
        /// </summary>
        private void SetPPP_HeadLength()
        {
            // A null array skips the scan and leaves the length at 0, which makes Protocol throw
            // later.
            if (rawData != null)
            {
                int count = 0;
                foreach (var c in rawData)
                {
                    count++;
                    // count is incremented before this test, so it equals the 1-based position of
                    // the first byte with bit 0 set; bytes 0x00 0x21 give length 2.
                    if ((c & 0x01) == 0x01)
                    {
                        pPP_HeadLength = count;
                        return;
                    }
                    // At most five bytes are examined before giving up.
                    if (count > 4)
                        break;
                }
                // Reached when no byte among the first five, or the whole shorter array, has its
                // low bit set.
                throw new NotImplementedException("PPP SetPPP_HeadLength Error!");
            }
        }
        /// <summary>
        /// 协议头部长度
        /// </summary>
        int pPP_HeadLength;
        /// <summary>
        /// PPP协议头部长度
        /// </summary>
        public int HeadLength { get { return pPP_HeadLength; } }
        /// <summary>
        /// PPP高级协议类型
        /// </summary>
        public PPPProType Protocol
        {
            get
            {
                // Only lengths 1 and 2 are decoded; a length of 3 to 5 accepted by the scan throws
                // here.
                if (pPP_HeadLength == 2)
                    return (PPPProType)rawData.Take(pPP_HeadLength).ToArray().ReverseByteToUInt16();
                else if (pPP_HeadLength == 1)
                    return (PPPProType)rawData[0];
                else
                    throw new NotImplementedException("PPP Protocol Error!");
            }
        }

        #region 子协议的Payload数据
        public byte[] PayloadData
        {
            get
            {
                // The payload starts right after the measured protocol field, e.g. at offset 2 for
                // 0x00 0x21.
                return rawData.Skip(pPP_HeadLength).ToArray();
            }
        }
        #endregion
    }
}
