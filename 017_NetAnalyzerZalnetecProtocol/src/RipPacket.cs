/*
 * Decodes a RIP message. Command and version come straight from bytes 0 and 1, and RouterItem
 * parses the items after offset 4 afresh on each read through RipRouterItem.CreatRouterItem.
 */
using System;
using System.Collections.Generic;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Rip包
    /// </summary>
    public class RipPacket
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data"></param>
        public RipPacket(byte[] data)
        {
            this.rawData = data;
        }
        /// <summary>
        /// 原始数据
        /// </summary>
        public byte[] rawData { get; set; }
        /// <summary>
        /// RIP报文类型
        /// </summary>
        public RipCommandType Command
        {
            get { return (RipCommandType)this.rawData[0]; }
        }
        /// <summary>
        /// 返回rip报文的协议版本
        /// </summary>
        public int Version
        {
            get { return this.rawData[1]; }
        }
        /// <summary>
        /// 返回路由项信息
        /// </summary>
        public List<RipRouterItem> RouterItem
        {
            get
            {
                // Returns null only when the array has 4 bytes or fewer; with 5 to 23 bytes no
                // full 20-byte item fits, so an empty list comes back.
                if (RipFields.PayloadPostion < this.rawData.Length)
                {
                    return RipRouterItem.CreatRouterItem(this.rawData, RipFields.PayloadPostion);
                }
                return null;
            }
        }

    }
}
