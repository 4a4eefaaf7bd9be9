/*
 * Wraps one 20-byte RIPng route entry and reads each field from rawData when it is asked for.
 * CreatRouterEntry cuts a message's entry area into such wrappers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace NetAnalyzer.ZalnetecProtocol.RIPng
{
    /// <summary>
    /// RIPng 路由表项 (RFC 2080): IPv6 前缀 16 字节, 路由标记 2 字节, 前缀长度 1 字节, 度量 1 字节。
    /// </summary>
    public class RouteEntryPacket
    {
        public static readonly int EntryLength = 20;
        public byte[] rawData { get; set; }
        public RouteEntryPacket(byte[] data)
        {
            rawData = data;
        }
        public IPAddress IPv6Prefix { get { return new IPAddress(rawData.Take(16).ToArray()); } }
        /// <summary>
        /// The tag is read big-endian from bytes 16 and 17; for example, 00 2A gives 42.
        /// </summary>
        public ushort RouteTag { get { return DataTransform.ToUInt16(DataTransform.GetBytes(rawData, 16, 2)); } }
        /// <summary>
        /// The properties index rawData directly, so they assume the full 20 bytes that
        /// CreatRouterEntry always supplies.
        /// </summary>
        public byte PrefixLength { get { return rawData[18]; } }
        public byte Metric { get { return rawData[19]; } }

        /// <summary>按 20 字节一项切分, 不足一项的尾部不解析</summary>
        public static List<RouteEntryPacket> CreatRouterEntry(byte[] data)
        {
            List<RouteEntryPacket> list = new List<RouteEntryPacket>();
            // With 45 bytes, entries are built at 0 and 20, and the last 5 bytes are left out.
            for (int i = 0; i + EntryLength <= data.Length; i += EntryLength)
            {
                list.Add(new RouteEntryPacket(data.Skip(i).Take(EntryLength).ToArray()));
            }
            return list;
        }
    }
}
