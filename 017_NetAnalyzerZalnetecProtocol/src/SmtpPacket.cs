/*
 * Names SMTP data; everything beyond the constructor comes from ApplicationCommandPacket.
 */
namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// 应用层SMTP包格式
    /// </summary>
    public class SmtpPacket : ApplicationCommandPacket
    {
        public SmtpPacket(byte[] rawData)
            : base(rawData)
        {
        }
    }
}
