namespace NetAnalyzer.ZalnetecProtocol.OSPFv3
{
    /// <summary>
    /// The LS Type field indicates the functional type of the LSA and the flooding scope of the LSA.
    /// </summary>
    public enum Ospfv3LsType : ushort
    {
        /// <summary>
        /// Router-LSA
        /// </summary>
        RouterLSA = 0x2001,
        /// <summary>
        /// Network-LSA
        /// </summary>
        NetworkLSA = 0x2002,
        /// <summary>
        /// Inter-Area-Prefix-LSA
        /// </summary>
        InterAreaPrefixLSA_Designated = 0x2003,
        /// <summary>
        /// Inter-Area-Router-LSA
        /// </summary>
        InterAreaRouterLSA = 0x2004,
        /// <summary>
        /// AS-External-LSA
        /// </summary>
        ASExternalLSA = 0x4005,
        /// <summary>
        /// Group-membership-LSA
        /// </summary>
        GroupmembershipLSA = 0x2006,
        /// <summary>
        /// Type-7-LSA
        /// </summary>
        Type7LSA = 0x2007,
        /// <summary>
        /// Link-LSA
        /// </summary>
        LinkLSA = 0x0008,
        /// <summary>
        /// Intra-Area-Prefix-LSA.
        /// </summary>
        IntraAreaPrefixLSA_Everyone = 0x2009
    }
}
