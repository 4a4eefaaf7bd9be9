/*
 * Reads an ICMP redirect body. The four bytes at postion become the address through ToIPv4, and
 * the bytes from postion + 4 onward become the payload.
 */
using System.Net;
using NetAnalyzer.ZalnetecProtocol.Unitls;
using System.Linq;

namespace NetAnalyzer.ZalnetecProtocol.ICMPv4
{
    public class Redirect
    {
        public byte[] rawData;
        public IPAddress IPaddress;
        public byte[] PayloadData;
        public static Redirect Creat(byte[] data,int postion)
        {
            Redirect o = new Redirect();
            o.IPaddress = data.ToIPv4(postion);
            o.PayloadData = data.Skip(4+postion).ToArray();
           
            return o;
        }
    }
}
