/*
 * Formats bytes as readable hex text: a slice of a byte array as bracketed pairs, or a network
 * card's MAC address as colon-separated pairs.
 */
using System;
using System.Net.NetworkInformation;
using System.Text;

namespace MangoScriptLib.Common
{
    #region 字节打印机
    /// <summary>
    /// 字节打印机
    /// </summary>
    public class HexPrinter
    {

        public static string GetString(byte[] Byte, int Offset, int Length)
        {
            string rcstr=null;
            StringBuilder sb=new  StringBuilder();
            // Reads Byte[Offset] to Byte[Offset+Length-1]; e.g. 0x0A, 0xFF gives "[0a][ff]".
            for (int i = Offset; i < Offset + Length; i++)
            {
                sb.AppendFormat("[{0:x2}]", Byte[i]);
            }
            rcstr=sb.ToString();
            return rcstr;
        }

        public static string PrintMACAddress(PhysicalAddress address)
        {
            byte[] bytes = address.GetAddressBytes();
            string mac = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                mac = mac + bytes[i].ToString("x").PadLeft(2, '0') + ":";
            }
            // Drops the final colon, e.g. "00:1a:2b:" becomes "00:1a:2b".
            return mac.TrimEnd(':');
        }
    }
    #endregion

}
