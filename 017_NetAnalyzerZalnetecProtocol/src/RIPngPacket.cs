/*
 * Reads a RIPng message from a byte array at fixed offsets taken from RIPngFields, and each
 * property indexes or slices rawData every time it is read. GetRouterEnter passes the bytes after
 * offset 4 to RouteEntryPacket.CreatRouterEntry once, then returns that same list on later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NetAnalyzer.Unitls;
using NetAnalyzer.ZalnetecProtocol.RIPng;

namespace NetAnalyzer.ZalnetecProtocol
{
    public class RIPngPacket
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data"></param>
        public RIPngPacket(byte[] data)
        {
            this.rawData = data;
        }

        /// <summary>
        /// 数据报文
        /// </summary>
        public byte[] rawData { get; set; }

        /// <summary>
        /// 返回数据报的长度
        /// </summary>
        public int PacketHeadLength
        {
            // Length of the whole array, header and entries together.
            get { return this.rawData.Length; }
        }

        /// <summary>
        /// 返回命令类型
        /// </summary>
        public RIPngCommandType Command
        {
            // Indexing throws IndexOutOfRangeException on an empty array, and the byte is cast to
            // the enum even when no member has that value.
            get { return (RIPngCommandType)this.rawData[(int)RIPngFields.CommandPostion]; }

        }

        /// <summary>
        /// rip版本
        /// </summary>
        public byte Version
        {
            get { return this.rawData[(int)RIPngFields.VersionPostion]; }

        }

        /// <summary>
        /// 返回功能对
        /// </summary>
        public ushort RecBits
        {
            get
            {
                byte[] data = DataTransform.GetBytes(this.rawData, (int)RIPngFields.RecBitsPostion, (int)RIPngFields.RecBits);
                ushort value = DataTransform.ToUInt16(data);
                return value;
            }

        }


        /// <summary>
        /// UDP报文的Payload
        /// </summary>
        public byte[] PayloadData
        {
            // LINQ Skip tolerates short input, so an array of 4 bytes or fewer yields an empty
            // payload.
            get { return this.rawData.Skip((int)RIPngFields.PayloadPostion).ToArray(); }
        }

        private List<RouteEntryPacket> _RouterEnter;

        /// <summary>
        /// 获取路径报文
        /// </summary>
        /// <returns></returns>
        public List<RouteEntryPacket> GetRouterEnter()
        {
            // Built only once, so setting rawData afterwards does not rebuild this cached list.
            if (_RouterEnter == null)
            {
                _RouterEnter = RouteEntryPacket.CreatRouterEntry(this.PayloadData);
            }
            return _RouterEnter;
        }

    }
}
