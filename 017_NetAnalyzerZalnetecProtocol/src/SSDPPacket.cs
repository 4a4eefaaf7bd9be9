/*
 * Names SSDP data; everything beyond the constructor comes from ApplicationCommandPacket.
 */
namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// 应用层SSDP包格式
    /// </summary>
    public class SSDPPacket : ApplicationCommandPacket
    {
        public SSDPPacket(byte[] rawData)
            : base(rawData)
        {
        }

    }
}
