namespace NetAnalyzer.ZalnetecProtocol.OSPF
{
    /// <summary>Representations of values for LSA Header LS Type.</summary>
    /// <remarks>http://www.networksorcery.com/enp/protocol/ospf.htm </remarks>
    public enum LSType : byte
    {
        /// <summary>Router LSA</summary>
        RouterLSA = 1,
        /// <summary>Network LSA</summary>
        NetworkLSA = 2,
        /// <summary>Summary LSAs</summary>
        SummaryLSAs1 = 3,
        /// <summary>
        /// Values 3 and 4 both take the Summary LSAs name with numeric suffixes, so neither name
        /// alone shows which kind was read.
        /// </summary>
        SummaryLSAs2 = 4,
        /// <summary>AS external LSAs</summary>
        ASExternalLSA = 5 
    }
}
