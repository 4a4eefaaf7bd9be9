namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Representations of values for the IPX Header Type field.
    /// </summary>
    /// <remarks>http://tools.ietf.org/html/rfc1132</remarks>
    public enum IPXType : byte
    {
        Unknown = 0x00,
        RIP = 0x01,
        EchoPacket = 0x02,
        ErrorPacket = 0x03,
        PEP = 0x04,
        SPX = 0x05,
        /// <summary>
        /// NCP is 0x11 (17), leaving a gap after 0x05. Codes in that gap have no name.
        /// </summary>
        NCP = 0x11
    }
}
