namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>Representations of values for the IP Header Protocol field.</summary>
    /// <remarks>http://www.iana.org/assignments/protocol-numbers</remarks>
    public enum IPType : byte
    {
        /// <summary>IPv6 Hop-by-Hop Option</summary>
        IP = 0, 
        /// <summary>IPv6 Hop-by-Hop Option</summary>
        HOPOPTS = 0, 
        /// <summary>
        /// Values are the byte read from the IP header Protocol field. A code with no member still
        /// casts without error and prints as its number.
        /// </summary>
        ICMP = 1, 
        IGMP = 2,
        GGP = 3,
        IPIP = 4,
        TCP = 6,
        CBT = 7,
        EGP = 8,
        PUP = 12,
        UDP = 17,
        IDP = 22,
        TP = 29, 
        DCCP = 33,
        IPV6 = 41,
        /// <summary>Routing Header for IPv6</summary>
        ROUTING = 43,
        /// <summary>Fragment Header for IPv6</summary>
        FRAGMENT = 44,
        RSVP = 46,
        GRE = 47,
        DSR = 48,
        ESP = 50,
        AH = 51,
        ICMPV6 = 58,
        NONE = 59,
        /// <summary>Destination Options for IPv6</summary>
        DSTOPTS = 60,
        OSPF = 89,
        MTP = 92,
        ENCAP = 98,
        IFMP = 101,
        PIM = 103,
        PGM = 113,
        SCTP = 132,
        UDPLite = 136,
        /// <summary>
        /// COMP is out of numeric order; only the value matters, not its position.
        /// </summary>
        COMP = 108,
        /// <summary>
        /// RAW and MASK share 255, as IP and HOPOPTS share 0, so ToString on such a value may
        /// return either name.
        /// </summary>
        RAW = 255,
        MASK = 255
    }
}
