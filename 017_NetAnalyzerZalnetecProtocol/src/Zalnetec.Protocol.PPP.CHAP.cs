/*
 * Exposes the base class's Code of a PPP payload packet as a ChapCodeType value.
 */
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    public class ChapPacket : RawPppPayloadPacketPacket
    {
        public ChapPacket(byte[] data)
            : base(data)
        {

        }
        public ChapCodeType CodeType
        {
            get
            {
                return (ChapCodeType)Code;
            }
        }
    }
}
