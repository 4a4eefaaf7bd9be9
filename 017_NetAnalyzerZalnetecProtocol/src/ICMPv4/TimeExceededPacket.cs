/*
 * Creat copies every byte from postion + 4 to the end of data into PayloadData, stepping over the
 * four-byte field at postion.
 */
using System;
using System.Linq;
using NetAnalyzer.ZalnetecProtocol.Unitls;
namespace NetAnalyzer.ZalnetecProtocol.ICMPv4
{
  public  class TimeExceededPacket
    {
        public byte[] rawData;
        public UInt16 Unused;
        public byte[] PayloadData;

        public static TimeExceededPacket Creat(byte[] data, int postion)
        {
            TimeExceededPacket o = new TimeExceededPacket();
            o.PayloadData = data.Skip(4 + postion).ToArray();
            return o;
        }
    }
}
