namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Applicable Open Shortest Path First (OSPF) types.
    /// </summary>
    /// <remarks>http://www.rfc-editor.org/rfc/rfc1583.txt</remarks>
    public enum OSPFAuType : ushort
    {
        /// <summary>Null</summary>
        Null = 0,
        /// <summary>Simple Password Authentication</summary>
        SimplePasswordAuthentication = 1,

        /// <summary>Cryptographic Authentication</summary>
        /// <remarks>http://www.rfc-editor.org/rfc/rfc1583.txt</remarks>
        CryptographicAuthentication = 2,
    }
}
