/*
 * Enums naming the type, code and option fields that the protocol parsers decode, numbered as in
 * the standards each one cites. A parser reads the raw field and casts it. A number with no member
 * still casts, and its ToString gives the number, which is what GetCaption then shows. Most enums
 * use byte to match one-byte fields. EthernetProtocolType, RawARPOperation, CopsClientType and
 * DnsType use ushort, and CiscoSlarpOpCode keeps int, so each field must be read at its own width
 * before the cast.
 */
namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>BGP 报文类型 (RFC 4271, RFC 2918)</summary>
    public enum BgpType : byte { Open = 1, Update = 2, Notification = 3, KeepAlive = 4, RouteRefresh = 5 }

    /// <summary>GRE 版本 (RFC 2784, RFC 2637)</summary>
    public enum GREVersion : byte { GREv0 = 0, GREv1 = 1 }

    /// <summary>Telnet 命令 (RFC 854)</summary>
    public enum TelnetCommandType : byte
    {
        /// <summary>
        /// Every value is 240 or above because these are the bytes that follow IAC (255) in a
        /// Telnet stream; a data byte of 255 is sent doubled as IAC IAC.
        /// </summary>
        SE = 240, NOP = 241, DataMark = 242, Break = 243, InterruptProcess = 244, AbortOutput = 245, AreYouThere = 246,
        /// <summary>
        /// WILL, WONT, DO and DONT are each followed by one TelnetOptions byte, and SB opens a
        /// subnegotiation that IAC SE closes.
        /// </summary>
        EraseCharacter = 247, EraseLine = 248, GoAhead = 249, SB = 250, WILL = 251, WONT = 252, DO = 253, DONT = 254, IAC = 255
    }

    /// <summary>Telnet 选项 (IANA telnet-options)</summary>
    public enum TelnetOptions : byte
    {
        /// <summary>
        /// The numbering has gaps (4, 7 to 23, 26 to 30), so an unlisted option byte casts to a
        /// value with no name.
        /// </summary>
        BinaryTransmission = 0, Echo = 1, Reconnection = 2, SuppressGoAhead = 3, Status = 5, TimingMark = 6,
        TerminalType = 24, EndOfRecord = 25, NegotiateAboutWindowSize = 31, TerminalSpeed = 32, RemoteFlowControl = 33,
        Linemode = 34, XDisplayLocation = 35, EnvironmentOption = 36, Authentication = 37, Encryption = 38,
        NewEnvironmentOption = 39, ExtendedOptionsList = 255
    }

    /// <summary>DCCP 报文类型 (RFC 4340)</summary>
    public enum DCCPType : byte
    {
        /// <summary>
        /// These are the ten packet types of DCCP's 4-bit Type field; 10 to 15 have no member.
        /// </summary>
        DCCPRequest = 0, DCCPResponse = 1, DCCPData = 2, DCCPAck = 3, DCCPDataAck = 4,
        DCCPCloseReq = 5, DCCPClose = 6, DCCPReset = 7, DCCPSync = 8, DCCPSyncAck = 9
    }

    /// <summary>AODV 报文类型 (RFC 3561)</summary>
    public enum AodvType : byte { RREQ = 1, RREP = 2, RERR = 3, RREP_ACK = 4 }

    /// <summary>BVCP 代码 (RFC 1763, 同 LCP)</summary>
    public enum BVCTType : byte
    {
        ConfigureRequest = 1, ConfigureAck = 2, ConfigureNak = 3, ConfigureReject = 4, TerminateRequest = 5, TerminateAck = 6, CodeReject = 7
    }

    /// <summary>EGP 报文类型 (RFC 904)</summary>
    public enum EgpType : byte { Update = 1, Poll = 2, NeighborAcquisition = 3, NeighborReachability = 5, Error = 8 }

    /// <summary>CBT 控制报文类型 (RFC 2189)</summary>
    public enum CBTType : byte
    {
        /// <summary>
        /// Hello is 0, so a zero-filled field or a default value reads as Hello, not as an unset
        /// type.
        /// </summary>
        Hello = 0, JoinRequest = 1, JoinAck = 2, QuitNotification = 3, EchoRequest = 4, EchoReply = 5, FlushTree = 6,
        Bootstrap = 7, CandidateCoreAdvertisement = 8
    }

    /// <summary>SCTP Chunk 类型 (RFC 4960, RFC 3758, RFC 5061, RFC 4895)</summary>
    public enum SctpChunkType : byte
    {
        DATA = 0, INIT = 1, INIT_ACK = 2, SACK = 3, HEARTBEAT = 4, HEARTBEAT_ACK = 5, ABORT = 6, SHUTDOWN = 7, SHUTDOWN_ACK = 8,
        ERROR = 9, COOKIE_ECHO = 10, COOKIE_ACK = 11, ECNE = 12, CWR = 13, SHUTDOWN_COMPLETE = 14, AUTH = 15,
        /// <summary>
        /// The high values are not a continuation of the list: the top two bits of an SCTP chunk
        /// type tell a receiver what to do with a type it does not know.
        /// </summary>
        ASCONF_ACK = 0x80, FORWARD_TSN = 0xC0, ASCONF = 0xC1
    }

    /// <summary>CCP 代码 (RFC 1962)</summary>
    public enum CcpCodeTtyep : byte
    {
        /// <summary>
        /// Codes 1 to 7 are the LCP ones, and 14 and 15 are CCP's Reset-Request and Reset-Ack, so
        /// codes 8 to 13 have no member.
        /// </summary>
        ConfigureRequest = 1, ConfigureAck = 2, ConfigureNak = 3, ConfigureReject = 4, TerminateRequest = 5, TerminateAck = 6,
        CodeReject = 7, ResetRequest = 14, ResetAck = 15
    }

    /// <summary>GGP 报文类型 (RFC 823)</summary>
    public enum GGPGatewayType : byte { EchoReply = 0, Acknowledgement = 2, NetInterfaceStatus = 7, Echo = 8, NegativeAcknowledgement = 10, RoutingUpdate = 12 }

    /// <summary>CHAP 代码 (RFC 1994)</summary>
    public enum ChapCodeType : byte { Challenge = 1, Response = 2, Success = 3, Failure = 4 }

    /// <summary>Cisco SLARP 操作码</summary>
    public enum CiscoSlarpOpCode { Request = 0, Reply = 1, LineKeepalive = 2 }

    /// <summary>COPS 操作码 (RFC 2748)</summary>
    public enum CopsOpcodeType : byte
    {
        Request = 1, Decision = 2, ReportState = 3, DeleteRequestState = 4, SynchronizeStateRequest = 5,
        ClientOpen = 6, ClientAccept = 7, ClientClose = 8, KeepAlive = 9, SynchronizeComplete = 10
    }

    /// <summary>COPS 客户类型 (RFC 2749, RFC 3084)</summary>
    public enum CopsClientType : ushort { RSVP = 1, COPS_PR = 2 }

    /// <summary>DCAP 报文类型 (RFC 2114)</summary>
    public enum DCAPType : byte
    {
        CanUReach = 0x01, ICanReach = 0x02, ICannotReach = 0x03, StartDL = 0x04, DLStarted = 0x05, StartDLFailed = 0x06,
        XidFrame = 0x07, ContactStn = 0x08, StnContacted = 0x09, DataFrame = 0x0A, InfoFrame = 0x0B, HaltDL = 0x0C,
        HaltDLNoAck = 0x0D, DLHalted = 0x0E, FcmFrame = 0x0F, DlcMessage = 0x10, KeepAlive = 0x11, CapabilitiesExchange = 0x12,
        /// <summary>
        /// Codes jump from 0x14 to 0x1D, so 0x15 to 0x1C cast to unnamed values.
        /// </summary>
        ClosePeerRequest = 0x13, ClosePeerResponse = 0x14, PeerTestRequest = 0x1D, PeerTestResponse = 0x1E
    }

    /// <summary>以太网协议类型 (IEEE EtherType)</summary>
    public enum EthernetProtocolType : ushort
    {
        /// <summary>
        /// Read the EtherType big-endian before the cast: the bytes 08 00 give 0x0800, IPv4. After
        /// VLAN (0x8100), the real EtherType follows two bytes of tag control data.
        /// </summary>
        IPv4 = 0x0800, ARP = 0x0806, WakeOnLan = 0x0842, RARP = 0x8035, AppleTalk = 0x809B, AARP = 0x80F3, VLAN = 0x8100,
        IPX = 0x8137, IPv6 = 0x86DD, PPP = 0x880B, MPLS = 0x8847, PPPoEDiscovery = 0x8863, PPPoESession = 0x8864,
        EAPoL = 0x888E, LLDP = 0x88CC, Loopback = 0x9000
    }

    /// <summary>ARP 硬件类型 (RFC 826, IANA arp-parameters)</summary>
    public enum HardLayers : byte
    {
        /// <summary>
        /// Gaps at 10, 12 to 14 and 19 leave those hardware types without a name.
        /// </summary>
        Ethernet = 1, ExperimentalEthernet = 2, AX25 = 3, ProNet = 4, Chaos = 5, IEEE802 = 6, ARCNET = 7, Hyperchannel = 8,
        Lanstar = 9, LocalTalk = 11, FrameRelay = 15, ATM = 16, HDLC = 17, FibreChannel = 18, SerialLine = 20
    }

    /// <summary>ARP/RARP 操作码 (RFC 826, RFC 903)</summary>
    public enum RawARPOperation : ushort { Request = 1, Reply = 2, RequestReverse = 3, ReplyReverse = 4 }

    /// <summary>DHCP 选项 (RFC 2132)</summary>
    public enum DhcpOption : byte
    {
        /// <summary>
        /// Pad (0) and End (255) are single bytes with no length. Every other option is a code, a
        /// length byte, then that many data bytes.
        /// </summary>
        Pad = 0, SubnetMask = 1, TimeOffset = 2, Router = 3, TimeServer = 4, NameServer = 5, DomainNameServer = 6, LogServer = 7,
        HostName = 12, DomainName = 15, BroadcastAddress = 28, NtpServers = 42, VendorSpecific = 43, RequestedIPAddress = 50,
        IPAddressLeaseTime = 51, OptionOverload = 52, DhcpMessageType = 53, ServerIdentifier = 54, ParameterRequestList = 55,
        Message = 56, MaximumMessageSize = 57, RenewalTime = 58, RebindingTime = 59, VendorClassIdentifier = 60,
        ClientIdentifier = 61, End = 255
    }
}

namespace NetAnalyzer.ZalnetecProtocol.DNS
{
    /// <summary>DNS 资源记录类型 (RFC 1035, RFC 3596, RFC 2782)</summary>
    public enum DnsType : ushort
    {
        /// <summary>
        /// These are the 16-bit TYPE values of a question or resource record. AXFR (252) and ANY
        /// (255) appear only in questions, and OPT (41) is the EDNS pseudo-record.
        /// </summary>
        A = 1, NS = 2, MD = 3, MF = 4, CNAME = 5, SOA = 6, MB = 7, MG = 8, MR = 9, NULL = 10, WKS = 11, PTR = 12, HINFO = 13,
        MINFO = 14, MX = 15, TXT = 16, AAAA = 28, SRV = 33, NAPTR = 35, OPT = 41, AXFR = 252, ANY = 255
    }
}
