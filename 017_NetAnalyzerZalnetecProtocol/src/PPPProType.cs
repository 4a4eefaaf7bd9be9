namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Representations of values of the PPPSerial Layer PPP Type field.
    /// </summary>
    /// <remarks>http://www.excentis.com/support/protocol-numbers/ppp-numbers</remarks>
    public enum PPPProType : ushort
    {
        /// <summary>
        /// Values are the 16-bit PPP Type field. Unlisted codes still cast and print as numbers.
        /// </summary>
        Padding = 0x0001,
        /// <summary>ROHC- Robust Header Compression (RFC 3095)</summary>
        RohcSmallCID = 0x0003,
        /// <summary>ROHC- Robust Header Compression (RFC 3095)</summary>
        RohcLargeCID = 0x0005,
        /// <summary>Internet Protocol v4</summary>
        IPv4 = 0x0021,
        /// <summary>ISO CLNP, ES-IS</summary>
        OSINetworkLayer = 0x0023,
        XeroxNsIdp = 0x0025,
        DecCnetPhaseIV = 0x0027,
        /// <summary>ISI Appletalk</summary>
        Appletalk = 0x0029,
        IPX = 0x002b,
        /// <summary>VJ compressed TCP/IP</summary>
        CompressedDatagram = 0x00fd,
        /// <summary>Internet Protocol v6</summary>
        IPv6 = 0x0057,
        /// <summary>Internet Protocol v6 CP</summary>
        IPv6CP = 0x8057,
        /// <summary>
        /// CDP (0x0207) and CiscoDPC (0x8207) also differ only in the top bit, so a byte-level
        /// check cannot tell them apart.
        /// </summary>
        CDP = 0x0207,
        /// <summary>Link Control Protocol</summary>
        LCP = 0xc021,
        /// <summary>Internet Protocol CP</summary>
        IPCP = 0x8021,
        PAP = 0xc023, 
        LQR = 0xc025,
        CHAP = 0xc223, 
        EAP = 0xc227,
        CCP = 0x80fd,
        ECP = 0x8053,
        BVCP = 0x8035,
        CiscoDPC = 0x8207,
        ExtraData = 0x8208 
    }
}
