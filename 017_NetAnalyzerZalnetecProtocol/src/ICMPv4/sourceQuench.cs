/*
 * Creat fills PayloadData with everything after the four bytes that begin at postion, up to the
 * end of data.
 */
using System;
using System.Linq;
using NetAnalyzer.ZalnetecProtocol.Unitls;
namespace NetAnalyzer.ZalnetecProtocol.ICMPv4
{
   public class SourceQuench
    {
        public byte[] rawData;
        public UInt16 Unused;
        public byte[] PayloadData;

        public static SourceQuench Creat(byte[] data, int postion)
        {
            SourceQuench o = new SourceQuench();
        
            o.PayloadData = data.Skip(4 + postion).ToArray();
            return o;
        }

    }
}
