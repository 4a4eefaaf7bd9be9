/*
 * Reads AH header fields on demand from a byte array that is stored as given, using the offsets in
 * AhFields and the byte helpers in StringMethods. The constructor neither parses nor checks the
 * data. Every property reads rawData again when called, so replacing rawData changes all later
 * results. A short array fails only when a field past its end is read.
 */
using NetAnalyzer.Unitls;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>AH协议数据包</summary>
    public class AhPacket
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        byte[] _raw;

        /// <summary>获取数据报文原始byte数组</summary>
        public byte[] rawData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _raw; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _raw = value; }
        }

        /// <summary>用AH协议格式的byte数组，构造AH协议报文</summary>
        /// <param name="data">AH协议格式的byte数组</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AhPacket(byte[] data)
        {
            this.rawData = data;
        }

        /// <summary>获取下一个协议报文类型</summary>
        public IPType NextHeader
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (IPType)rawData[AhFields.NextHeaderPostion]; }
        }

        /// <summary>获取AH报文内容长度</summary>
        public int Length
        {
            // The length byte counts 4-byte units beyond the first 8 bytes, so a byte of 4 gives 4
            // * 4 + 8 = 24.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (rawData[AhFields.LengthPostion] * 4) + 8; }
        }

        /// <summary>获取认证协议方式</summary>
        public string SecurityParametersIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return StringMethods.Ba2x(StringMethods.GetSpecifyLengthData(rawData, AhFields.SecurityParametersIndexPostion, AhFields.SecurityParametersIndex)); }
        }

        /// <summary>获取序列号</summary>
        public int SequenceNumber
        {
            // Reads the four bytes at offset 8 most significant first through Ba2Int.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return StringMethods.Ba2Int(StringMethods.GetSpecifyLengthData(rawData, AhFields.SequenceNumberPostion, AhFields.SequenceNumber)); }
        }

        /// <summary>获取认证报头</summary>
        public string ICV
        {
            // Takes the bytes from offset 12 up to Length, so a Length of 24 yields 12 bytes shown
            // as 0x followed by 24 hex digits. GetSpecifyLengthData throws ArgumentException when
            // the array is shorter than Length or when Length is below 12.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "0x" + StringMethods.Ba2x(StringMethods.GetSpecifyLengthData(rawData, 12, Length - 12)); }
        }

        /// <summary>获取 IPv6 报文的数据部分</summary>
        public byte[] PayloadData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns null, not an empty array, when no bytes follow the header, including
                // when the array is exactly Length bytes long.
                if (rawData.Length - this.Length > 0)
                {
                    // Skip and ToArray build a new copy on every get.
                    return rawData.Skip(this.Length).ToArray();
                }
                return null;
            }
        }
    }
}
