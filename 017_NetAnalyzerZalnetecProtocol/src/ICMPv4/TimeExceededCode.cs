namespace NetAnalyzer.ZalnetecProtocol.ICMPv4
{
    /// <summary>Codes for contents within a ICMP Time Exceeded packet.</summary>
    /// <remarks>http://www.iana.org/assignments/icmp-parameters/icmp-parameters.xml#icmp-parameters-codes-11</remarks>
    public enum TimeExceededCode : byte
    {
        /// <name>TTL Equals 0 During Transit</name>
        /// <remarks>Code 0</remarks>
        TTL_equals_0_DuringTransit = 0,
        
        /// <name>Fragment Reassembly Timeout</name>
        /// <remarks>Code 1</remarks>
        FragmentReassemblyTimeout = 1 
    }
}
