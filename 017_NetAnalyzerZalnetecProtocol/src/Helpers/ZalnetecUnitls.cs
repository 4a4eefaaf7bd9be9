/*
 * Byte helpers for the ICMP and DNS parsers, mainly two readers of DNS names. PFDomainFromDnsData
 * reads a buffer that begins at a name and stops at the first pointer.
 * RolandGetDomainNameFromResponse follows pointers through the whole message and reports where the
 * name ended.
 */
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

        /// <summary>
        /// 回应中的域名: data 为整个DNS报文, 从 offset 读标签, 压缩指针(高两位为1)指向报文中的位置;
        /// end 为域名在 offset 处所占字节之后的位置
        /// </summary>
        public static string RolandGetDomainNameFromResponse(this byte[] data, int offset, out int end)
        {
            List<string> labels = new List<string>();
            end = -1;
            // jumps caps the number of pointer hops at data.Length, so a pointer loop still ends.
            for (int jumps = 0; offset < data.Length && data[offset] != 0 && jumps < data.Length; )
            {
                if (data[offset] >= 0xC0)
                {
                    // end is fixed at the first pointer, two bytes past it, because everything
                    // read after a jump lies elsewhere in the message.
                    if (end < 0) end = offset + 2;
                    // The target is the low 6 bits of this byte followed by the next byte; C0 0C
                    // jumps to offset 12, and FirstOrDefault gives 0 if the pointer is the last
                    // byte.
                    offset = (data[offset] & 0x3F) << 8 | data.Skip(offset + 1).FirstOrDefault();
                    jumps++;
                    continue;
                }
                labels.Add(StringMethods.Ba2ass(data.Skip(offset + 1).Take(data[offset]).ToArray()));
                offset += data[offset] + 1;
            }
            if (end < 0) end = offset + 1;
            return string.Join(".", labels);
        }
    }
}
