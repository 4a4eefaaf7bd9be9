/*
 * Wraps POP bytes in ApplicationCommandPacket, passing the array straight to the base constructor
 * and adding no members.
 */
using NetAnalyzer.Utils.PacketUtils;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// POP3协议结构定义
    /// </summary>
    public class PopPacket : ApplicationCommandPacket
    {
        public PopPacket(byte[] data)
            : base(data)
        {
        }
    }
}
