namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Type of link control code types.
    /// The values are also used as "code" value of IpcpPacket packets.
    /// </summary>
    /// <remarks>http://www.rfc-editor.org/rfc/rfc1661.txt</remarks>
    public enum Ipv6cpCodeType : byte
    {
        /// <summary>vendor-specific. Most non-RFC 1661 implementations seem to use this code</summary>        
        VendorSpecific = 0,
        /// <summary>configure-request</summary>
        ConfigureRequest = 1,
        /// <summary>configure-ack</summary>
        ConfigureAck = 2,
        /// <summary>configure-nak</summary>
        ConfigureNak = 3,
        /// <summary>configure-reject</summary>
        ConfigureReject = 4,
        /// <summary>terminate-request</summary>
        TerminateRequest = 5,
        /// <summary>terminate-ack</summary>
        TerminateAck = 6,
        /// <summary>code-reject</summary>
        CodeReject = 7 
    }
}
