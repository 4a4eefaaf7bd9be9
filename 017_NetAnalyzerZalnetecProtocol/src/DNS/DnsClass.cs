namespace NetAnalyzer.ZalnetecProtocol.DNS
{
    /// <summary>Representations of the values of the DNS Class Type Field.</summary>
    /// <remarks>http://www.networksorcery.com/enp/protocol/dns.htm</remarks>
    public enum DnsClass : ushort
    {
        /// <summary>
        /// Internet class
        /// </summary>
        AN = 1,
        /// <summary>
        /// CSNET
        /// </summary>
        CSNET = 2,
        /// <summary>
        /// CSNET
        /// </summary>
        CS = 3,
        /// <summary>
        /// CHAOS
        /// </summary>
        HS = 4
    }
}
