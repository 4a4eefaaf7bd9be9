/*
 * Gives FTP data its own type; the constructor just hands the bytes to ApplicationCommandPacket.
 */
using NetAnalyzer;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    public class FtpPacket : ApplicationCommandPacket
    {
        
        public FtpPacket(byte[] rawData)
            : base(rawData)
        {
        }
    }
}
