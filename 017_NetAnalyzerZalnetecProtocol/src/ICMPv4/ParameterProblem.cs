/*
 * Reads an ICMP parameter-problem body at postion. It takes the pointer byte at +0 and copies the
 * bytes from postion + 4 to the end as payload, keeping the source array and offset.
 */
using System.Linq;
using NetAnalyzer.ZalnetecProtocol.Unitls;
namespace NetAnalyzer.ZalnetecProtocol.ICMPv4
{
    public class ParameterProblem
    {
        public byte[] rawData;
        public int Postion;
        public byte Pointer;
        public byte Unused;
        public byte[] PayloadData;
        public static ParameterProblem Creat(byte[] data, int postion)
        {
            ParameterProblem o = new ParameterProblem();
            o.rawData = data;
            o.Postion = postion;
            o.Pointer=data[postion];
            o.PayloadData = data.Skip(postion + 4).ToArray();
            return o;
        }
    }
}
