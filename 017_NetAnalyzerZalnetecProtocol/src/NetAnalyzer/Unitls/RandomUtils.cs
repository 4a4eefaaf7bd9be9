/*
 * Provides two standalone helpers that share no state. One fills a byte array of IPv4 or IPv6
 * address size with random bytes and wraps it in an IPAddress. The other finds the length of the
 * longest string in a list.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.CompilerServices;

namespace NetAnalyzer.Unitls
{
    public class RandomUtils
    {
        /// <summary>获取一个随机IP地址</summary>
        /// <param name="version">Ip地址版本</param>
        /// <returns>返回随机生成的一个Ip地址</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IPAddress GetIPAddress(PacketDotNet.IPVersion version)
        {
            Random tRandom = new Random();
            Byte[] tByteArry;
            // The array length follows the chosen version's address length in PacketDotNet. Any
            // version other than IPv4 or IPv6 falls through to InvalidOperationException.
            if (version == PacketDotNet.IPVersion.IPv4)
            {
                tByteArry = new byte[PacketDotNet.IPv4Fields.AddressLength];
                tRandom.NextBytes(tByteArry);
            }
            else if (version == PacketDotNet.IPVersion.IPv6)
            {
                tByteArry = new byte[PacketDotNet.IPv6Fields.AddressLength];
                tRandom.NextBytes(tByteArry);
            }
            else
            {
                throw new InvalidOperationException("INVALID_IP_VERSION: " + version);
            }
            return new IPAddress(tByteArry);
        }

        /// <summary>从字符串集合中获取最长字符串</summary>
        /// <param name="stringsList">字符串集合</param>
        /// <returns>集合中最长字符串长度</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int LongestStringLength(List<string> stringsList)
        {
            // Starting from an empty string gives 0 for an empty list. The strict > keeps the
            // first of equally long items, so ab, cd, e gives 2.
            string strLongestItem = "";
            foreach (var item in stringsList)
            {
                if (item.Length > strLongestItem.Length)
                {
                    strLongestItem = item;
                }
            }
            return strLongestItem.Length;
        }
    }
}
