namespace NetAnalyzer.ZalnetecProtocol.IPCP
{
    /// <summary>
    /// Representations of values for the Internet Protocol Control Protocol Option Type field.
    /// </summary>
    /// <remarks>http://www.iana.org/assignments/point-to-point-protocol-parameters/point-to-point-protocol-parameters.xml</remarks>
    public enum OptionType : byte
    {
        ///<summary>IP-Addresses (Deprecated)</summary>
        IPAddresses_deprecated = 1,
        ///<summary>IP-Compression-Protocol</summary>
        IPCompressionProtocol = 2,
        ///<summary>IP-Address</summary>
        IPAddress = 3,
        ///<summary>Mobile-IPv4</summary>
        MobileIPv4 = 4, 
        ///<summary>Primary DNS Server Address</summary>
        PrimaryDNSServerAddress = 129,
        ///<summary>Primary NBNS Server Address</summary>
        PrimaryNBNSServerAddress = 130,
        ///<summary>Secondary DNS Server Address</summary>
        SecondaryDNSServerAddress = 131,    
        ///<summary>Secondary NBNS Server Address</summary>
        SecondaryNBNSServerAddress = 132 
    }
}
