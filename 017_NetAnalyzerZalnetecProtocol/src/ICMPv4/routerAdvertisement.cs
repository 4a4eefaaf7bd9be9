/*
 * Parses an ICMP router advertisement body at postion. It reads a count byte, an entry-size byte
 * and a two-byte lifetime, then the address entries that follow from postion + 4. Only each
 * entry's leading address is kept, and the loop uses the entry size to step over the rest of the
 * entry. The loop also stops early once postion reaches the end of the array.
 */
using System;
using System.Collections.Generic;
using System.Net;
using NetAnalyzer.ZalnetecProtocol.Unitls;

namespace NetAnalyzer.ZalnetecProtocol.ICMPv4
{
    public class RouterAdvertisement
    {
        public byte[] rawData;
        public int Postion;
        public UInt16 AdvertisementCount;
        public UInt16 AddressEntrySize;
        public UInt16 LifeTime;
        /// <summary>
        /// The list starts empty and stays empty when the count byte is zero.
        /// </summary>
        public List<IPAddress> RouterAddressList = new List<IPAddress>();

        public static RouterAdvertisement Creat(byte[] data, int postion)
        {
            RouterAdvertisement o = new RouterAdvertisement();
            o.rawData = data;
            o.Postion = postion;
            o.AdvertisementCount = data[postion];
            o.AddressEntrySize = data[postion + 1];
            o.LifeTime = data.Copy(postion + 2, 2).ToUInt16();
            postion += 4;
            // AdvertisementCount entries of AddressEntrySize 4-byte words each: the router address,
            // then its preference level (RFC 1256); e.g. count 2, size 2 read the addresses at +4
            // and +12.
            for (int i = 0; i < o.AdvertisementCount && data.Length > postion; i++)
            {
                o.RouterAddressList.Add(data.ToIPv4(postion));
                postion += 4 * o.AddressEntrySize;
            }
            return o;
        }
    }
}
