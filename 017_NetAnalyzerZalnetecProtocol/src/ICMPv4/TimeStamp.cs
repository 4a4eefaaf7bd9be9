/*
 * Parses an ICMP timestamp body at fixed offsets from postion. The identifier is at +0 and the
 * sequence number at +2, two bytes each. The originate, receive and transmit timestamps are at +4,
 * +8 and +12, four bytes each. Everything from +16 on is the payload. The Copy, ToUInt16 and
 * ToInt32 helpers do the conversions.
 */
using System;
using System.Linq;
using NetAnalyzer.ZalnetecProtocol.Unitls;

namespace NetAnalyzer.ZalnetecProtocol.ICMPv4
{
    public class TimeStamp
    {
        public byte[] rawData;
        public int Postion;
        public UInt16 Identifier;
        public UInt16 SequenceNumber;
        public Int32 OriginateTimestamp;
        public Int32 ReceiveTimestamp;
        public Int32 TransmitTimestamp;
        public byte[] PayloadData;
        public static TimeStamp Creat(byte[] data, int postion)
        {
            TimeStamp o = new TimeStamp();
            o.rawData = data;
            o.Postion = postion;
            o.Identifier = data.Copy(postion, 2).ToUInt16();
            o.SequenceNumber = data.Copy(postion + 2, 2).ToUInt16();
            o.OriginateTimestamp = data.Copy(postion + 4, 4).ToInt32();
            o.ReceiveTimestamp = data.Copy(postion + 8, 4).ToInt32();
            o.TransmitTimestamp = data.Copy(postion + 12, 4).ToInt32();
            o.PayloadData = data.Skip(postion + 16).ToArray();
            return o;
        }
    }
}
