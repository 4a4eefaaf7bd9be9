namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Representations of values for the IPX Header Socket field.
    /// </summary>
    /// <remarks>http://www.iana.org/assignments/ipx-well-known-sockets</remarks>
    public enum IPXSocket : ushort
    {
        RIP = 0x01,
        EchoProtocolPacket = 0x02,
        ErrorHandlingPacket = 0x03,
        /// <summary>
        /// Out of numeric order, which is harmless because only the value matters.
        /// </summary>
        DynamicallyAssigned = 0x0BB9,
        NCP = 0x0451,
        SAP = 0x0452,
        /// <summary>
        /// The trailing underscore only keeps the name distinct from RIP, which is 0x01.
        /// </summary>
        RIP_ = 0x0453,
        NetBios = 0x0455,
        Diagnostic = 0x0456,
        Serialization = 0x0457,
        IPX = 0x8060,
        TCPoverIPXF = 0x9091,
        UDPoverIPXF = 0x9092, 
        IPXF = 0X9093
    }
}
