/*
 * Wraps POP3 bytes in ApplicationCommandPacket, passing the array straight to the base constructor
 * and adding no members.
 */
using NetAnalyzer.Utils.PacketUtils;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// POP3协议结构定义
    /// </summary>
    public class Pop3Packet : ApplicationCommandPacket
    {

        public Pop3Packet(byte[] rawData)
            : base(rawData)
        {
        }

    }
}
