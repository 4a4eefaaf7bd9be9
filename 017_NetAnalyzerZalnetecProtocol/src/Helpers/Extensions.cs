using System.Linq;

namespace NetAnalyzer.Unitls.Extensions
{
    /// <summary>Host: 数据为网络字节序, 转为主机数值; Network: 数据已是低字节在前</summary>
    internal enum NetworkOrder { Network, Host }

    internal static class ByteOrderExtensions
    {
        public static ushort ToUShortEx(this byte[] data, NetworkOrder order)
        {
            return StringMethods.Ba2ushort(order == NetworkOrder.Host ? data : data.Reverse().ToArray());
        }

        public static string ToHexString(this byte[] data, string separator)
        {
            return string.Join(separator, data.Select(b => StringMethods.Ba2x(new[] { b })));
        }
    }
}
