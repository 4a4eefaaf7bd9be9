/*
 * Reads BGP header fields from a raw byte array on demand, using BgpFields offsets and
 * StringMethods helpers. It builds an OpenMessage from the payload when the type byte says Open.
 * The constructor stores the array without checks. Each property reads rawData when called, and
 * only the OpenMessage is cached.
 */
using NetAnalyzer.ZalnetecProtocol.BGP;
using NetAnalyzer.Unitls;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>BGP协议数据包</summary>
    public class BgpPacket
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        byte[] _raw;

        OpenMessage _OpenMessage;

        /// <summary>获取数据报文原始byte数组</summary>
        public byte[] rawData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _raw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _raw = value; }
        }

        /// <summary>用BGP协议格式的byte数组，构造BGP协议数据包</summary>
        /// <param name="data">BGP协议格式的byte数组</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BgpPacket(byte[] data)
        {
            this.rawData = data;
        }

        /// <summary>获取BGP头部标记</summary>
        public string Mark
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return StringMethods.Ba2x(StringMethods.GetSpecifyLengthData(rawData, BgpFields.MarkPostion, BgpFields.Mark)); }
        }

        /// <summary>获取BGP报文长度</summary>
        public ushort Length
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return StringMethods.Ba2ushort(StringMethods.GetSpecifyLengthData(rawData, BgpFields.LengthPostion, BgpFields.Length)); }
        }

        /// <summary>获取BGP协议类型</summary>
        public BgpType Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (BgpType)rawData[BgpFields.TypePostion]; }
        }

        /// <summary>获取 BGP 报文的数据部分</summary>
        public byte[] PayloadData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return rawData.Skip(BgpFields.PayloadPostion).ToArray(); }
        }

        /// <summary>获取 BGP OpenMessage 数据报文</summary>
        /// <returns>OpenMessage 对象</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OpenMessage GetOpenMessage()
        {
            // Caches the OpenMessage once it is built. For any other type this returns null and
            // checks Type again on the next call.
            if (_OpenMessage == null)
            {
                if (this.Type == BgpType.Open)
                    _OpenMessage = new OpenMessage(this.PayloadData);
            }
            return _OpenMessage;
        }
    }
}
