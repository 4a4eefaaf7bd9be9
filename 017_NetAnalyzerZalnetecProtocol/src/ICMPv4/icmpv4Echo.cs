/*
 * Parses an ICMP echo body at postion: a two-byte identifier, a two-byte sequence number, then the
 * rest of the array as payload. CreatEcho also stores the source array and offset, which map the
 * fields back to raw bytes.
 */
using System;
using System.Linq;
using NetAnalyzer.ZalnetecProtocol.Unitls;
namespace NetAnalyzer.ZalnetecProtocol.ICMPv4
{
    public class icmpv4Echo
    {
        public byte[] rawData;
        public int Postion;
        public UInt16 Identifier;
        public UInt16 SequenceNumber;
        public byte[] PayloadData;

        public static icmpv4Echo CreatEcho(byte[] data,int postion)
        {
            icmpv4Echo o = new icmpv4Echo();
            o.rawData = data;
            o.Postion = postion;
            o.Identifier = data.Copy(postion, 2).ToUInt16();
            o.SequenceNumber = data.Copy(postion+2, 2).ToUInt16();
            o.PayloadData = data.Skip(postion + 4).ToArray();
            return o;
        }
    }
}
