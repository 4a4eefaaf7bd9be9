/*
 * Parses an ICMP information request or reply body at postion. It reads a two-byte identifier at
 * +0, a two-byte sequence number at +2, and copies the rest of the array as payload. The source
 * array and offset are stored too.
 */
using System;
using NetAnalyzer.ZalnetecProtocol.Unitls;
using System.Linq;

namespace NetAnalyzer.ZalnetecProtocol.ICMPv4
{
    public class InformationRequestOrReply
    {
        public byte[] rawData;
        public int Postion;
        public UInt16 Identifier;
        public UInt16 SequenceNumber;
        public byte[] PayloadData;

        public static InformationRequestOrReply Creat(byte[] data, int postion)
        {
            InformationRequestOrReply o = new InformationRequestOrReply();
            o.rawData = data;
            o.Postion = postion;
            o.Identifier = data.Copy(postion, 2).ToUInt16();
            o.SequenceNumber = data.Copy(postion + 2, 2).ToUInt16();
            o.PayloadData = data.Skip(postion + 4).ToArray();
            return o;
        }
    }
}
