namespace NetAnalyzer.ZalnetecProtocol.ICMPv4
{
    /// <summary>Codes for redirecting traffic.</summary>
    /// <remarks>http://www.iana.org/assignments/icmp-parameters/icmp-parameters.xml#icmp-parameters-codes-5 </remarks>
    public enum RedirectCode : byte
    {
        /// <name>Network Redirect / Datagrams for the Network</name>
        /// <remarks>Code 0</remarks>
        Network = 0,

        /// <name>Host Redirect / Datagrams for the Host</name>
        /// <remarks>Code 1</remarks>
        Host = 1,

        /// <name>ToS Redirect and Network / Datagrams for the Type of Service and Network</name>
        /// <remarks>Code 2</remarks>
        ToS_and_Network = 2,

        /// <name>ToS Redirect and Host / Datagrams for the Type of Service and Host</name>
        /// <remarks>Code 3</remarks>
        ToS_and_Host = 3
    }
}
