/*
 * Gives the protocol parsers many names for the same few big-endian reads. ByteExtensions and
 * DataTransform forward to StringMethods, and ByteToEntity forwards to ByteHelper. None of them
 * adds a check of its own, so bounds, length and null handling are those of the called method.
 * Several members are exact aliases: Sub and Skip, the three hex-text methods, and the two
 * IPv4-text methods.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using NetAnalyzer.Protocol;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// 解析器所用的 byte[] 扩展; 数值均按网络字节序(大端)读取, 转换交给 StringMethods 完成。
    /// </summary>
    internal static class ByteExtensions
    {
        public static byte[] Sub(this byte[] data, int postion, int length) { return StringMethods.GetSpecifyLengthData(data, postion, length); }
        /// <summary>
        /// Skip takes the same arguments as Sub and returns the same length bytes starting at
        /// postion; it does not drop them.
        /// </summary>
        public static byte[] Skip(this byte[] data, int postion, int length) { return StringMethods.GetSpecifyLengthData(data, postion, length); }
        public static ushort ToUShort(this byte[] data) { return StringMethods.Ba2ushort(data); }
        public static ushort ToUint16(this byte[] data) { return StringMethods.Ba2ushort(data); }
        public static ushort ToUInt16(this byte[] data) { return StringMethods.Ba2ushort(data); }
        /// <summary>
        /// Reads the same unsigned 16-bit value as ToUShort and widens it to int, so the result
        /// lies between 0 and 65535 and is never negative.
        /// </summary>
        public static int ToIntu16(this byte[] data) { return StringMethods.Ba2ushort(data); }
        public static int ToInt(this byte[] data) { return StringMethods.Ba2Int(data); }
        public static int ToInt32(this byte[] data) { return StringMethods.Ba2Int(data); }
        public static string StringValue(this byte[] data) { return StringMethods.Ba2x(data); }
        public static string BytesToHexStr(this byte[] data) { return StringMethods.Ba2x(data); }
        public static string ToHexString(this byte[] data) { return StringMethods.Ba2x(data); }
        public static string BytesToIP(this byte[] data, int postion) { return StringMethods.GetAddress(data, postion); }
        public static string FormatToIpv4(this byte[] data, int postion) { return StringMethods.GetAddress(data, postion); }
        public static IPAddress ToIpaddress(this byte[] data, int postion) { return StringMethods.GetAddressIP(data, postion); }
        /// <summary>
        /// Unlike ToIpaddress, this takes no position. Only the first four bytes of the sequence
        /// are copied and read from index 0, so any later bytes are ignored.
        /// </summary>
        public static IPAddress ToIpAddress(this IEnumerable<byte> data) { return StringMethods.GetAddressIP(data.Take(4).ToArray(), 0); }
    }

    /// <summary>字段读取(网络字节序), 由 ByteHelper 完成</summary>
    internal static class ByteToEntity
    {
        public static byte[] GetBytes(byte[] data, int postion, int length) { return ByteHelper.SubArray(data, postion, length); }
        public static ushort H2NUShort(byte[] data) { return ByteHelper.ToUInt16(data); }
        public static int H2NInt(byte[] data) { return ByteHelper.ToInt32(data); }
        public static string GetHexText(byte[] data) { return ByteHelper.ToHexString(data); }
        public static string getIP(byte[] data, int postion) { return ByteHelper.ToIpAddress(data, postion); }
    }

    /// <summary>字段读取(网络字节序), 由 StringMethods 完成</summary>
    internal static class DataTransform
    {
        public static byte[] GetBytes(byte[] data, int postion, int length) { return StringMethods.GetSpecifyLengthData(data, postion, length); }
        public static ushort ToUInt16(byte[] data) { return StringMethods.Ba2ushort(data); }
        public static int ToInt32(byte[] data) { return StringMethods.Ba2Int(data); }
        public static string ToIPAddress(byte[] data, int postion) { return StringMethods.GetAddress(data, postion); }
    }
}
