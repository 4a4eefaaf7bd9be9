namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// RIP commands/types.
    /// </summary>
    /// <remarks>http://www.networksorcery.com/enp/protocol/rip.htm</remarks>
    public enum RipCommandType : ushort
    {
        /// <summary>Request a routing table</summary>
        Request = 0x0001,
        /// <summary>Response with a routing table</summary>
        Response = 0x0002,

        /// <summary>Turn tracing on (obsolete)</summary>
        TraceOn = 0x0003,
        /// <summary>Turn tracing off (obsolete)</summary>
        TraceOff = 0x0004,
        
        /// <summary>Reserved for Sun Microsystems Inc.</summary>
        SUNReserved = 0x0005,

        /// <summary>Trigger a request for a routing table</summary>
        TriggeredRequest = 0x0006,
        /// <summary>Trigger a response with a routing table</summary>
        TriggeredResponse = 0x0007,
        /// <summary>Acknowledgement of trigger</summary>
        TriggeredAcknowledgement = 0x0008,
        
        /// <summary>Demand Circuit Update request</summary>
        UpdateRequest = 0x0009,
        /// <summary>Demand Circuit Update response</summary>
        UpdateResponse = 0x000A,
        /// <summary>Demand Circuit Update acknowledge</summary>
        UpdateAcknowledge = 0x000B
    }
}
