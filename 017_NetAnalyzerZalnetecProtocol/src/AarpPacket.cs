/*
 * Wraps a raw byte array as an AARP packet by handing it unchanged to the RawArpPacket base
 * constructor.
 */
using System.Runtime.CompilerServices;

namespace NetAnalyzer.ZalnetecProtocol
{
    public class AARPPacket : RawArpPacket
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AARPPacket(byte[] data) : base(data)
        {
        }
    }
}
