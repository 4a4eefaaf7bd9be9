namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Representations of values for the Dot3 Layer Logical Link Layer SAP field.
    /// </summary>
    /// <remarks>http://en.wikipedia.org/wiki/IEEE_802.2#SAP_field</remarks>
    public enum LlcSapType : byte
    {
        /// <summary>Novell Netware</summary>
        Netware1 = 0x10,
        /// <summary>Novell Netware</summary>
        Netware = 0xE0,
        /// <summary>XNS</summary>
        XNS = 0x80,
        /// <summary>IP</summary>
        IP = 0x06,
        /// <summary>NetBIOS</summary>
        NetBIOS = 0xF0,
        /// <summary>BPDU or STP (another name for BPDU)</summary>
        BPDU = 0x42,
        /// <summary>IBM SNA Path Control</summary>
        SNA = 0x04,
        /// <summary>Individual</summary>
        SNA1 = 0x05,
        /// <summary>Group</summary>
        SNA2 = 0x08,
        /// <summary>SNA Path Control Net</summary>
        SNA3 = 0x0C,
        /// <summary>ISO X25</summary>
        X_25 = 0x7E,
        /// <summary>ISO Network Layer</summary>
        ISO = 0x20,
        /// <summary>ISO Network Layer</summary>
        ISO1 = 0x34,
        /// <summary>ISO Network Layer</summary>
        ISO2  = 0xEC,
        /// <summary>ISO Network Layer</summary>
        ISO3 = 0xFE,
        /// <summary>ISO Network Layer</summary>
        ISO4 = 0x14,
        /// <summary>ISO Network Layer</summary>
        ISO5 = 0x54,
        /// <summary>Sub Network Access Protocol</summary>
        SNAP = 0xAA 
    }
}
