/*
 * Creat copies the bytes from postion + 4 to the end of data into PayloadData, passing over the
 * four bytes at postion.
 */
using NetAnalyzer.ZalnetecProtocol.Unitls;
using System.Linq;

namespace NetAnalyzer.ZalnetecProtocol.ICMPv4
{
    public class RouterSolicitation
    {
        public byte[] rawData;
        public byte[] PayloadData;

        public static RouterSolicitation Creat(byte[] data, int postion)
        {
            RouterSolicitation o = new RouterSolicitation();
            
            o.PayloadData = data.Skip(4 + postion).ToArray();
            return o;
        }

    }
}
