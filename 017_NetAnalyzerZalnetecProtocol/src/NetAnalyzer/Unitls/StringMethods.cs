/*
 * Converts byte arrays into the values and text that the packet classes expose: hex strings,
 * big-endian integers, printable ASCII, zero-terminated strings and dotted IPv4 addresses. It also
 * offers a bounds-checked slice helper and a lookup from command type codes to description text.
 * All integer readers go through Ba2long, OutString builds on Ba2ass, and GetAddressIP builds on
 * GetAddress. No method keeps state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;

namespace NetAnalyzer.Unitls
{
    /// <summary>解析扩展</summary>
    internal class StringMethods
    {
        /// <summary>byte数组转16进制字符串</summary>
        /// <param name="ba">byte数组</param>
        /// <returns>16进制字符串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Ba2x(byte[] ba)
        {
            // Each byte becomes two uppercase hex digits with no separator, so 0x0A, 0xFF gives
            // 0AFF; an empty array gives an empty string.
            string strByteString = "";
            foreach (byte Item in ba)
                strByteString = strByteString + Item.ToString("X2");
            return strByteString;
        }

        /// <summary>获取byte数组的一段数据</summary>
        /// <param name="sourcedata">原始byte数组</param>
        /// <param name="offset">起始位置</param>
        /// <param name="lenght">长度</param>
        /// <returns>指定的数据</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] GetSpecifyLengthData(byte[] sourcedata, int offset, int lenght)
        {
            // Throws ArgumentException when lenght is negative, when offset is not below the array
            // length (even for a zero length), or when the slice would run past the end. A 6-byte
            // array accepts offset 2 with length 4 but not with length 5.
            if (!(sourcedata.Length > offset && sourcedata.Length >= offset + lenght) || lenght < 0)
                throw new System.ArgumentException("INVALID_ARGUMENT");
            // The result is a new array, separate from sourcedata.
            return sourcedata.ToList().GetRange(offset, lenght).ToArray();
        }

        /// <summary>将byte数组转换成无符号整数</summary>
        /// <param name="ByteData">byte数组</param>
        /// <returns>无符号整数</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint Ba2uint(byte[] ByteData)
        {
            // Reads only the first four bytes, most significant first. Extra bytes are ignored,
            // and fewer than four make Ba2long throw IndexOutOfRangeException.
            return (uint)Ba2long(ByteData, 4);
        }

        /// <summary>将byte数组转换成整数</summary>
        /// <param name="ByteData">byte数组</param>
        /// <returns>整数</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Ba2Int(byte[] ByteData)
        {
            // Same four-byte read as Ba2uint. Values from 0x80000000 upward wrap to negative
            // numbers in the int cast.
            return (int)Ba2long(ByteData, 4);
        }

        /// <summary>将byte数组转换成短整数</summary>
        /// <param name="ByteData">byte数组</param>
        /// <returns>短整数</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort Ba2ushort(byte[] ByteData)
        {
            // Reads two bytes, so 0x01, 0x02 gives 258.
            return (ushort)Ba2long(ByteData, 2);
        }

        /// <summary>将byte数组转换成长整数</summary>
        /// <param name="ByteData">byte数组</param>
        /// <param name="intLen">整数长度</param>
        /// <returns>长整数</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static long Ba2long(byte[] ByteData, int intLen)
        {
            long nNumber = 0;
            // Shifts the running value left by one byte and ORs in the next byte, most significant
            // first: 0x12, 0x34 with intLen 2 gives 0x1234.
            for (int i = 0; i < intLen; i++)
            {
                nNumber = (nNumber << 8) | ByteData[i];
            }
            return nNumber;
        }

        /// <summary>按格式输出ASSIC码</summary>
        /// <param name="ByteData">byte数组</param>
        /// <returns>ASCII值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Ba2ass(byte[] ByteData)
        {
            string strHaxString = "";
            foreach (byte Item in ByteData)
            {
                // Only bytes 33 to 126 are shown. Space, control and high bytes become dots, so
                // 0x41, 0x20, 0x0A gives A followed by two dots.
                if (Item >= 33 && Item <= 0x7E)
                {//0x21 = 33 0x7E =126
                    strHaxString += Encoding.ASCII.GetString(new byte[] { Item });
                }
                else
                    strHaxString += ".";
            }
            return strHaxString;
        }

        /// <summary>返回从指定位置的字符串</summary>
        /// <param name="ByteData">byte数组</param>
        /// <param name="index">指定位置</param>
        /// <returns>指定位置起到结束符为止的字符串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string OutString(byte[] ByteData, int index)
        {
            List<byte> ListByte = ByteData.Skip(index).ToList();
            if (ListByte.Count == 0)
                return "";
            int nIndex = 0;
            // Stops at the first zero byte, or at the end when there is none.
            while (nIndex < ListByte.Count && ListByte[nIndex] != 0)
            {
                nIndex++;
            }
            // Taking nIndex + 1 keeps the zero terminator, which Ba2ass shows as a trailing dot:
            // bytes a, b, 0, c from index 0 give ab plus a dot. With no terminator, Take returns
            // all remaining bytes.
            ListByte = ListByte.Take(nIndex + 1).ToList();
            return Ba2ass(ListByte.ToArray());
        }

        /// <summary>byte数组转换成点分十进制IP</summary>
        /// <param name="ByteData">byte数组</param>
        /// <param name="index">起始位置</param>
        /// <returns>点分十进制IP字符串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetAddress(byte[] ByteData, int index)
        {
            StringBuilder strAddress = new StringBuilder();
            // Needs index through index + 3 in range; 192, 168, 0, 1 at index 0 gives 192.168.0.1.
            strAddress.Append(ByteData[index] + ".");
            strAddress.Append(ByteData[index + 1] + ".");
            strAddress.Append(ByteData[index + 2] + ".");
            strAddress.Append(ByteData[index + 3]);
            return strAddress.ToString();
        }

        /// <summary>byte数组转换成IP地址</summary>
        /// <param name="ByteData">原始字符数组</param>
        /// <param name="index">指定位置</param>
        /// <returns>指定位置的IP地址</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IPAddress GetAddressIP(byte[] ByteData, int index)
        {
            // Formats four bytes as dotted text and parses that text back, so the result is an
            // IPv4 address.
            return IPAddress.Parse(GetAddress(ByteData, index));
        }

        /// <summary>截取字符串中第一个整数</summary>
        /// <param name="ByteData">原始字符数组</param>
        /// <param name="index">指定位置</param>
        /// <returns>指定位置字符串截取</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetThisLocationInt(byte[] ByteData, int index)
        {
            // Takes at most four bytes from index, but Ba2Int reads all four, so fewer remaining
            // bytes throw IndexOutOfRangeException.
            byte[] ThisByte = ByteData.Skip(index).Take(4).ToArray();
            return Ba2Int(ThisByte);
        }

        /// <summary>命令类型转换为描述文字</summary>
        /// <param name="type">命令类型</param>
        /// <returns>相应的描述文字</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HexConvertStringType(NetAnalyzer.ZalnetecProtocol.QqCommandType type)
        {
            string strType = "";
            // Compares the enum by its numeric value. Each listed code (two are written in hex)
            // maps to fixed text, 221 and 227 share the same text, and any other value, 0
            // included, gets the default text.
            switch ((int)type)
            {
                case 1: strType = "跳步选项 Hop-by-Hop "; break;
                case 2: strType = "日期限制选项 Date Limit "; break;
                case 4: strType = "截断选项Truncated "; break;
                case 5: strType = "路由选项 Routing "; break;
                case 6: strType = "分段选项 Fragment "; break;
                case 9: strType = "认证选项 Authentication"; break;
                case 10: strType = "安全封装有效载荷 Encapsulating Security Payload "; break;
                case 11: strType = "数据流路由模式 DISA Multicast "; break;
                case 18: strType = "路由器警告 Router Alert"; break;
                case 22: strType = "RPL选项 RPL Option"; break;
                case 23: strType = "快速模式选项Quick Start"; break;
                case 28: strType = "速率卡控制选项CALIPSO"; break;
                case 34: strType = "SPR选项SPR"; break;
                case 38: strType = "IP紧急情况选项Emergencies Option"; break;
                case 39: strType = "移动IPv6魅族选项 University College London"; break;
                case 60: strType = "目的地选项 Destination option"; break;
                case 0x85: strType = "IETF Identifier Locator Addressing"; break;
                case 101: strType = "改进的路径MTU"; break;
                case 103: strType = "IP地址保护选项"; break;
                case 128: strType = "端口控制"; break;
                case 129: strType = "ICMP源地址选项"; break;
                case 145: strType = "表示位置规范学习过载"; break;
                case 186: strType = "IPv6主机身份验证"; break;
                case 221: strType = "INVOKE 选项"; break;
                case 229: strType = "UEPS可靠传输"; break;
                case 227: strType = "INVOKE 选项"; break;
                case 0x30: strType = "快速重路由选项"; break;
                default: strType = "默认Pad1"; break;
            }
            return strType;
        }
    }
}
