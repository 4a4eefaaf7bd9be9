/*
 * Three aliases used by the BGP parser, each forwarding unchanged to StringMethods.
 */
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol.Utility
{
    /// <summary>BGP 解析所用的扩展, 按网络字节序读取</summary>
    internal static class BytesUtility
    {
        public static byte[] CopyBytes(this byte[] data, int postion, int length) { return StringMethods.GetSpecifyLengthData(data, postion, length); }
        /// <summary>
        /// Despite its name, this returns an unsigned ushort, so values above 32767 stay positive.
        /// </summary>
        public static ushort ToInt16(this byte[] data) { return StringMethods.Ba2ushort(data); }
        public static string GetIpString(this byte[] data, int postion) { return StringMethods.GetAddress(data, postion); }
    }
}
