/*
 * Names SIP data; the constructor only passes bytes to ApplicationCommandPacket.
 */
namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// 应用层命令SIP格式
    /// </summary>
    public class SIPPacket : ApplicationCommandPacket
    {
        public SIPPacket(byte[] data)
            : base(data) { }
    }
}
