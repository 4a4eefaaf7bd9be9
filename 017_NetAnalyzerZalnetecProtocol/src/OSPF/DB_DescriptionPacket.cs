namespace NetAnalyzer.ZalnetecProtocol.OSPF
{
    /// <summary>OSPFv2 Database Description (RFC 2328 A.3.3) 的数据</summary>
    public class DB_DescriptionPacket
    {
        public byte[] rawData { get; set; }
        public DB_DescriptionPacket(byte[] data)
        {
            rawData = data;
        }
    }
}
