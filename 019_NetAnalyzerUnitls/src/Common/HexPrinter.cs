/*
 * Formats bytes as uppercase hexadecimal text for display: a byte range as space-separated pairs,
 * and a MAC address as colon-separated pairs.
 */
using System;
using System.Net.NetworkInformation;
using System.Text;

namespace NetAnalyzer.Unitls.Common
{
    /// <summary>
    /// HEX类型打印
    /// </summary>
    public class HexPrinter
    {
        /// <summary>
        /// 获取HEX String
        /// </summary>
        public static string GetString(byte[] Byte, int Offset, int Length)
        {
            StringBuilder HexString = new StringBuilder();

            // Each byte gets a trailing space, so {0x0A, 0xFF} gives "0A FF ", and a zero Length
            // gives an empty string.
            for (int i = Offset; i < Offset + Length; i++)
            {
                HexString.AppendFormat("{0:X2} ", Byte[i]);
            }

            return HexString.ToString();
        }

        /// <summary>
        /// 打印Mac地址
        /// </summary>
        public static string PrintMACAddress(PhysicalAddress address)
        {
            byte[] MacAddress = address.GetAddressBytes();
            string Temp = "";
            for (int i = 0; i < MacAddress.Length; i++)
            {
                // PadLeft keeps single-digit bytes two characters wide, so 0x0A becomes 0A;
                // TrimEnd then drops the final colon.
                Temp = Temp + MacAddress[i].ToString("X").PadLeft(2, '0') + ":";
            }
            return Temp.TrimEnd(':');
        }
    }
}
