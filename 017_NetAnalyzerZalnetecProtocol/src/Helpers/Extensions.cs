/*
 * Extensions for callers that pass a byte order or a hex separator.
 */
using System.Linq;

namespace NetAnalyzer.Unitls.Extensions
{
    /// <summary>Host: 数据为网络字节序, 转为主机数值</summary>
    internal enum NetworkOrder { Host }

    internal static class ByteOrderExtensions
    {
        public static ushort ToUShortEx(this byte[] data, NetworkOrder order)
        {
            // The order argument is not used; Host is its only value, and the read always goes
            // through Ba2ushort.
            return StringMethods.Ba2ushort(data);
        }

        public static string ToHexString(this byte[] data, string separator)
        {
            // Each byte is converted on its own and the results are joined, so no separator comes
            // before the first byte or after the last.
            return string.Join(separator, data.Select(b => StringMethods.Ba2x(new[] { b })));
        }
    }
}
