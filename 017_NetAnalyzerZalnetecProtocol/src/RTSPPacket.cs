/*
 * Hands the raw bytes to ApplicationCommandPacket and adds no members.
 */
namespace NetAnalyzer.ZalnetecProtocol
{
    public class RTSPPacket:ApplicationCommandPacket
    {
        public RTSPPacket(byte[] data):base(data) 
        {
        }
    }
}
