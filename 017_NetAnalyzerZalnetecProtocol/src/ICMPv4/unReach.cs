/*
 * Parses an ICMP destination-unreachable body at postion. It reads a two-byte unused field at +0
 * and the two-byte next-hop MTU at +2, then copies the remaining bytes as payload. The source
 * array and offset are kept.
 */
using System;
using NetAnalyzer.ZalnetecProtocol.Unitls;
using System.Linq;


namespace NetAnalyzer.ZalnetecProtocol.ICMPv4
{
    public class UnReach
    {
        public byte[] rawData;
        public int Postion;
        public UInt16 unused;
        public UInt16 NextHopMTU;
        public byte[] PayloadData;
        public static UnReach Creat(byte[] data, int postion)
        {
            UnReach o = new UnReach();
            o.rawData = data;
            o.Postion = postion;
            o.unused = data.Copy(postion, 2).ToUInt16();
            o.NextHopMTU = data.Copy(postion + 2, 2).ToUInt16();
            o.PayloadData = data.Skip(postion + 4).ToArray();           
            return o;
        }
    }
}
