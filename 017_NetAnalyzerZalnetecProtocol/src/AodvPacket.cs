/*
 * Views an AODV message as a byte array whose first byte is the message type and whose remaining
 * bytes are the payload, using offsets from AodvFields. The constructor parses nothing, and each
 * property reads rawData when it is called.
 */
using NetAnalyzer.Protocol;
using NetAnalyzer.ZalnetecProtocol;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>应用层AODV数据包</summary>
    public class AodvPacket
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        byte[] _raw;

        /// <summary>获取数据包报文原始数据数组</summary>
        public byte[] rawData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _raw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _raw = value; }
        }

        /// <summary>用AODV协议格式的byte数组，构造AODV数据包</summary>
        /// <param name="data">AODV协议格式的byte数组</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AodvPacket(byte[] data)
        {
            rawData = data;
        }

        /// <summary>获取AODV协议报头总长度</summary>
        public int PacketHeadLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.rawData.Length; }
        }

        /// <summary>获取AODV协议类型</summary>
        public AodvType Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (AodvType)rawData[AodvFields.TypePostion]; }
        }

        /// <summary>获取AODV协议的数据部分</summary>
        public byte[] PayloadData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rawData.Skip(AodvFields.PayloadPostion).ToArray(); }
        }
    }
}
