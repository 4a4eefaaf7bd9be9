using System.Collections.Generic;
using System.Linq;
using System.Net;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol.Unitls
{
    /// <summary>ICMP 与 DNS 解析所用的扩展(ToUInt16/ToInt32 见 ByteExtensions)</summary>
    internal static class ProtocolExtensions
    {
        public static byte[] Copy(this byte[] data, int postion, int length) { return StringMethods.GetSpecifyLengthData(data, postion, length); }
        public static IPAddress ToIPv4(this byte[] data, int postion) { return StringMethods.GetAddressIP(data, postion); }

        /// <summary>
        /// DNS 域名: 长度字节加字符的标签序列, 以 0 或压缩指针(0xC0)结束, 标签以 "." 连接。
        /// </summary>
        public static string PFDomainFromDnsData(this byte[] data)
        {
            List<string> labels = new List<string>();
            for (int i = 0; i < data.Length && data[i] != 0 && data[i] < 0xC0; i += data[i] + 1)
                labels.Add(StringMethods.Ba2ass(data.Skip(i + 1).Take(data[i]).ToArray()));
            return string.Join(".", labels);
        }

        /// <summary>回应中的 name 为压缩指针, offset 是其低字节, 指向报文中的完整域名</summary>
        public static string RolandGetDomainNameFromResponse(this byte[] data, byte offset)
        {
            return data.Skip(offset).ToArray().PFDomainFromDnsData();
        }
    }
}
