/*
 * Reuses RawArpPacket decoding unchanged for RARP bytes, adding no members.
 */
using NetAnalyzer.Utils.PacketUtils;

namespace NetAnalyzer.ZalnetecProtocol
{
    public class RARPPacket : RawArpPacket
    {
        public RARPPacket(byte[] data)
            : base(data)
        {
        }
    }
}
