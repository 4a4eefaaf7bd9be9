/*
 * Wraps an OSPF Link State Update body: the first 4 bytes give the LSA count, and the rest is
 * returned untouched as the payload.
 */
using NetAnalyzer.Unitls;
using System.Linq;


namespace NetAnalyzer.ZalnetecProtocol.OSPF
{
    /// <summary>
    /// Link state update Packet
    /// </summary>
    public class LS_UpdatePacket
    {
        public byte[] rawData { get; set; }

        public LS_UpdatePacket(byte[] data)
        {

            rawData = data;
        }

        /// <summary>
        /// 通告中包含的LSA数量
        /// </summary>
        public int NumbarOfLASs
        {
            get
            {
                // The count is read here but never used to check or split PayloadData.
                return rawData
                    .Skip(0, 4).ToInt32();
            }

        }

        /// <summary>
        /// 剩余数据，链路状态通告，变长
        /// </summary>
        public byte[] PayloadData
        {
            get
            {
                // Returns null when there are 4 bytes or fewer; otherwise returns a new array of
                // everything after the count.
                if (rawData.Length-4>0)
                {
                    return rawData
                        .Skip(4)
                        .ToArray();
                }
                else
                {
                    return null;
                }

            }
        }


    }

}
