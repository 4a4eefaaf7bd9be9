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
        public List<IPAddress> RouterAddressList = new List<IPAddress>();

        /// <summary>
        /// Reads count and entry size as single bytes, lifetime as 2 bytes, then addresses.
        /// </summary>
        public static RouterAdvertisement Creat(byte[] data, int postion)
        {
            RouterAdvertisement o = new RouterAdvertisement();
            o.rawData = data;
            o.Postion = postion;
            o.AdvertisementCount = data[postion];
            o.AddressEntrySize = data[postion + 1];
            o.LifeTime = data.Copy(postion + 2, 2).ToUInt16();
            postion += 4;
            // Takes 4 bytes per address until the buffer ends, ignoring AdvertisementCount and
            // AddressEntrySize; e.g. 12 bytes after the header give 3 addresses.
            while (data.Length > postion)
            {
                o.RouterAddressList.Add(data.ToIPv4(postion));
                postion += 4;
            } 
            return o;
        }
    }
}
