/*
 * Extension aliases that forward big-endian reads and hex text to StringMethods, plus a caption
 * helper for enums.
 */
using System;

namespace NetAnalyzer.Utils.PacketUtils
{
    /// <summary>网络字节序(大端)的数据转为主机数值</summary>
    internal static class PacketExtensions
    {
        public static ushort ReverseByteToUInt16(this byte[] data) { return NetAnalyzer.Unitls.StringMethods.Ba2ushort(data); }
        /// <summary>
        /// Reads through Ba2uint, so the result is unsigned 32-bit, unlike the signed ToInt helpers
        /// elsewhere.
        /// </summary>
        public static uint ReverseByteToUInt(this byte[] data) { return NetAnalyzer.Unitls.StringMethods.Ba2uint(data); }
        public static string ByteToString(this byte[] data) { return NetAnalyzer.Unitls.StringMethods.Ba2x(data); }
        /// <summary>枚举未附说明文字, 以成员名作为说明; 无对应成员时为数值</summary>
        public static string GetCaption(this Enum value) { return value.ToString(); }
    }
}
