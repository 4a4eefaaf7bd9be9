/*
 * Holds one fixed set of Russian display text for a packet analyzer: field names, protocol names,
 * DNS and DHCP flag meanings, and a few status and error messages. Each label is a public string
 * field. The constructor gives each field its value once, in the same order as the declarations.
 * Nothing is computed or looked up at run time, so a caller builds an instance and reads the
 * fields it needs. Because the fields are mutable and not readonly, any holder of an instance can
 * overwrite a label after construction, and that change is seen by everyone sharing the instance.
 */
using System;

namespace NetAnalyzer.Unitls.language
{
    /// <summary>
    /// All members are instance fields, so each new LanguageMode carries its own set of references;
    /// the values are string literals, which the runtime interns, so instances share the same text.
    /// </summary>
    public class LanguageMode
    {
        /// <summary>
        /// Until the constructor body runs, every string field here is null; after it runs, each
        /// one holds a non-null literal unless some caller later assigns null or another value.
        /// </summary>
        public string Length;
        public string Bytes;
        public string Time;
        /// <summary>
        /// The two title labels are the only ones whose text ends in a colon followed by a space,
        /// so an address can be appended to them without adding a separator.
        /// </summary>
        public string TitleDstAddress;
        public string TitleSrcAddress;
        public string Destination;
        public string Source;
        public string Type;
        public string MAC;
        public string Password;
        public string Extra;
        public string Data;
        public string Size;
        public string Protocol;
        public string Address;
        public string Code;
        public string Version;
        public string HeaderLength;
        public string Flags;
        public string ReservedBits;
        public string Correct;
        public string NextHeader;
        public string SequenceNumber;
        public string AcknowledgmentNumber;
        public string Checksum;
        public string Offset;
        public string Options;
        public string NetworkMask;
        public string UnusedBits;
        public string IPAddress;
        public string PayloadLength;
        public string HeaderChecksum;
        public string Name;
        public string Class;
        public string ErrorData;
        public string DataLength;
        /// <summary>
        /// Paired with Bytes: Bytes holds a capitalized word, while BytesSize holds a lowercase
        /// word form, so the two are not interchangeable in the text they produce.
        /// </summary>
        public string BytesSize;
        /// <summary>
        /// From here the fields name link-layer framings and their header fields. Protocol acronyms
        /// such as LLDP, PPP and SLL keep their Latin spelling in the constructor; only descriptive
        /// words are translated.
        /// </summary>
        public string Frame;
        public string LinkLayerType;
        public string EthernetII;
        public string WakeOnLan;
        public string SyncStream;
        public string LLDP;
        public string PPPoE;
        public string SessionID;
        public string PPP;
        public string Control;
        public string CiscoHDLC;
        public string Identifier;
        public string LinkLayerAddressType;
        public string LinkLayerAddressLength;
        public string LCP;
        public string SLL;
        public string Operation;
        /// <summary>
        /// ARP header labels. The sender and target groups each name a hardware address and a
        /// protocol address, so there are four address labels in all.
        /// </summary>
        public string ARP;
        public string HardwareType;
        public string ProtocolType;
        public string HardwareSize;
        public string ProtocolSize;
        public string SenderHardwareAddress;
        public string SenderProtocolAddress;
        public string TargetHardwareAddress;
        public string TargetProtocolAddress;
        /// <summary>
        /// IPv4 and IPv6 header labels. The IPv6 traffic-class entries and the ECN entries sit next
        /// to the IPv4 ones, and several of them hold text built around an acronym in parentheses
        /// or with a hyphen.
        /// </summary>
        public string IPv4;
        public string DifferentiatedServices;
        public string TotalLength;
        public string Identification;
        public string DontFragment;
        public string MoreFragment;
        public string FragmentOffset;
        public string TimeToLive;
        public string IPv6;
        public string TrafficClass;
        public string DifferentiatedServicesField;
        public string ECT_ECN_CapableTransport;
        public string ECN_CE;
        public string FlowLabel;
        public string HopLimit;
        /// <summary>
        /// ICMP, IGMP and RGMP labels. AdvertisementCount, AddressEntrySize and LifeTime are
        /// translated words, while the protocol names stay as acronyms.
        /// </summary>
        public string ICMPv4;
        public string Next_HopMTU;
        public string AdvertisementCount;
        public string AddressEntrySize;
        public string LifeTime;
        public string ICMPv6;
        public string IGMPv2;
        public string MaxResponseTime;
        public string RGMP;
        public string GroupAddress;
        /// <summary>
        /// IPsec labels. SPI holds the bare acronym, SecurityParametersIndex holds the spelled-out
        /// phrase, and ESPSPI combines both acronyms with a space between them.
        /// </summary>
        public string AH;
        public string SPI;
        public string SecurityParametersIndex;
        public string ICV;
        public string ESP;
        public string ESPSPI;
        public string ESPSequence;
        /// <summary>
        /// OSPFv2 labels, covering the common header, the Hello packet, database description, and
        /// link-state request, update and acknowledgment, followed by the per-LSA age, sequence
        /// number and checksum.
        /// </summary>
        public string MessageType;
        public string RouterID;
        public string AreaID;
        public string AuthType;
        public string AuthData;
        public string OSPFv2;
        public string HelloPacke;
        public string HelloInterval;
        public string RouterPriority;
        public string RouterDeadInterval;
        public string DesignatedRouter;
        public string BackupDesignatedRouter;
        public string ActiveNeighbor;
        public string InterfaceMTU;
        public string DDSequence;
        public string OtherData;
        public string LinkStateRequest;
        public string DatabaseDescription;
        public string LSType;
        public string LinkStateID;
        public string AdvertisingRouter;
        public string LinkStateUpdate;
        public string NumberOfLSAs;
        public string LSAData;
        public string LinkStateAcknowledgment;
        public string LSAge;
        public string LSSequenceNumber;
        public string LSChecksum;
        /// <summary>
        /// GRE labels. GREv0 and GREv1 are separate entries so each version has its own title text.
        /// </summary>
        public string GREv0;
        public string GREv1;
        /// <summary>
        /// A single label for a combined header field. Its text lists the letters C, R, K, S, s and
        /// A separated by pipes, then the translated words for flags and version. The flag labels
        /// that follow spell out the bits one by one.
        /// </summary>
        public string CRKSsAFlagsVersion;
        public string ChecksumPresent;
        public string RoutingPresent;
        public string KeyPresent;
        public string SequenceNumberPresent;
        public string StrictSourceRoute;
        public string RecursionControl;
        public string Key;
        public string AcknowledgmentSequenceNumberPresent;
        public string CallID;
        /// <summary>
        /// Transport-layer labels. SrcPort and SourcePort hold the same text, and so do DstPort and
        /// DestinationPort, so reading either field of a pair gives identical output.
        /// </summary>
        public string UDP;
        public string SrcPort;
        public string DstPort;
        public string SourcePort;
        public string DestinationPort;
        public string UDPLite;
        public string ChecksumCoverage;
        public string TCP;
        public string DataOffset;
        public string WindowSize;
        /// <summary>
        /// Application protocol names. Their text is just the acronym, unchanged.
        /// </summary>
        public string HTTP;
        public string SMTP;
        public string POP3;
        public string FTP;
        public string SSDP;
        /// <summary>
        /// DNS labels. Pairs such as MessageIsQuery and MessageIsResponse, or MessageNoTruncated
        /// and MessageTruncated, hold the two readings of a single header bit, so code that shows a
        /// flag picks one field of the pair by the bit's value.
        /// </summary>
        public string DNS;
        public string TransactionID;
        public string MessageIsQuery;
        public string MessageIsResponse;
        public string Response;
        public string StandarQuery;
        public string OppositeQuery;
        public string ServerStatusQuery;
        public string Undefined;
        public string ServerIsNotAuthorityForAomain;
        public string ServerForAomain;
        public string MessageNoTruncated;
        public string MessageTruncated;
        public string DontQueryRecursively;
        public string DoQueryRecursively;
        public string RecursionDesired;
        public string Servercandorecursivequeries;
        public string Servercantdorecursivequeries;
        public string RecursionAvaiable;
        /// <summary>
        /// The DNS reply-code labels run from NoError to ManagementBanned. ReplyCode names the
        /// field itself rather than one of its values.
        /// </summary>
        public string NoError;
        public string FormatError;
        public string DnsServerError;
        public string DomainParametersError;
        public string Typeisnotsupported;
        public string ManagementBanned;
        public string ReplyCode;
        /// <summary>
        /// The four DNS section-count labels end in a colon with no trailing space, unlike the
        /// title labels, so a caller that wants a space before the number has to add it.
        /// </summary>
        public string Questions;
        public string AnswerRRs;
        public string AuthorityRRs;
        public string AdditionalRRs;
        public string TTL;
        /// <summary>
        /// DHCP/BOOTP labels. HarewareType carries the same text as HardwareType, and NoBroadcast
        /// and Broadcast are the two readings of the broadcast flag.
        /// </summary>
        public string DHCP;
        public string BootRequest;
        public string BootReply;
        public string OpCode;
        public string HarewareType;
        public string HarewareAddressLength;
        public string Hops;
        public string XID;
        public string Seconds;
        public string NoBroadcast;
        public string Broadcast;
        public string ReservedFlags;
        public string ClientIPAddress;
        public string YourIPAddress;
        public string ServerIPAddress;
        public string RelayAgentIPAddress;
        public string ClientHardAddres;
        public string ServerHostName;
        public string BootFileName;
        public string MagicCookie;
        public string OptionType;
        public string Value;
        /// <summary>
        /// RIP labels. Valid and Invalid end in a colon, like Value, so each acts as a prefix for
        /// the text that follows.
        /// </summary>
        public string RIPv1;
        public string RIPv2;
        public string RIP;
        public string Command;
        public string Family;
        public string Metric;
        public string NextHops;
        public string Valid;
        public string Invalid;
        public string IGMPv1;
        public string DBDescription;
        /// <summary>
        /// Up to Ipcpv6, the fields are a mixed list of single labels and protocol names, grouped
        /// by no layer; the protocol names are held as upper-case acronyms whatever the casing of
        /// the field name.
        /// </summary>
        public string Nonce;
        public string UrgentPointer;
        public string ErrorPakcet;
        public string Authoritative;
        public string Truncated;
        public string RouterTag;
        public string DifferentiatedServicesCodepoint;
        public string PPPoED;
        public string Pointer;
        public string OriginateTimestamp;
        public string ReceiveTimestamp;
        public string TransmitTimestamp;
        public string Bgp;
        public string Mark;
        public string Chap;
        public string Ipcp;
        public string Aodv;
        public string Qq;
        public string Number;
        public string Ipcpv6;
        public string Cbt;
        /// <summary>
        /// Labels for a further run of protocols, from compression control through SCTP, OSPFv3 and
        /// HSRP. Most are acronyms; the field-level labels such as VerificationTag, InstanceID and
        /// VirtualIPAddress are translated.
        /// </summary>
        public string AddressLength;
        public string CCP;
        public string COPS;
        public string ClientType;
        public string MessageLength;
        public string BVCP;
        public string DCAP;
        public string NNTP;
        public string ESMTP;
        public string Gopher;
        public string ECHO;
        public string DCCP;
        public string CCVal;
        public string IPP;
        public string IMAP;
        public string SCTP;
        public string VerificationTag;
        public string Chunk;
        public string OSPFv3;
        public string InstanceID;
        public string InterfaceID;
        public string HSRP;
        public string State;
        public string Hellotime;
        public string Holdtime;
        public string Priority;
        public string Group;
        public string AuthenticationData;
        public string VirtualIPAddress;
        public string Default;
        public string MGCP;
        public string POP;
        public string RTSP;
        public string RARP;
        public string EAP;
        public string CiscoSLARP;
        /// <summary>
        /// Cisco SLARP, EGP and ISAKMP/GDOI header labels. InitiatorCookie and ResponderCookie are
        /// distinct entries for the two cookie fields, and MjrVersion and MnrVersion hold the major
        /// and minor version text.
        /// </summary>
        public string FCS;
        public string OutgoingSequenceNumber;
        public string ReturnedSequenceNumber;
        public string ECP;
        public string Status;
        public string AutonomousSystem;
        public string EGP;
        public string GDOI;
        public string InitiatorCookie;
        public string ResponderCookie;
        public string NextPayload;
        public string ExchangeType;
        public string MessageID;
        public string MjrVersion;
        public string MnrVersion;
        public string Telnet;
        public string GGP;
        public string GatewayType;
        public string DSR;
        public string OptionsData;
        public string IFMP;
        public string IHL;
        public string TOS;
        public string PIM;
        public string PGM;
        public string GlobalSourceID;
        public string TSDULength;
        public string RIPng;
        public string PrefixLength;
        public string IPv6Prefix;
        public string SIP;
        public string Kismet;
        /// <summary>
        /// IPX header labels. They come as three destination/source pairs for network, node and
        /// socket, followed by the 802.3, LLC and SNAP framing names.
        /// </summary>
        public string IPX;
        public string PacketLength;
        public string TransportControl;
        public string DestinationNetwork;
        public string DestinationNode;
        public string DestinationSocket;
        public string SourceNetwork;
        public string SourceNode;
        public string SourceSocket;
        public string IEEE802_3;
        public string DSAP;
        public string SSAP;
        public string LLC;
        public string OrgCode;
        public string EthernetSNAP;
        public string EthernetRaw;
        public string AARP;
        public string MSNMS;
        /// <summary>
        /// RTP labels. P, X and CC hold the same single letters or pair as their names, so those
        /// header bits appear untranslated, while RtpPayloadType and Timestamp are translated.
        /// </summary>
        public string Rtp;
        public string P;
        public string X;
        public string CC;
        public string RtpPayloadType;
        public string Timestamp;
        public string SSRC;
        public string CSRC;
        public string Loopback;
        public string Trip;
        public string RripType;

        /// <summary>
        /// Stun and Tacacs each have a name label and a separate type label, with a different text
        /// in each.
        /// </summary>
        public string Stun;
        public string StunType;
        public string Tacacs;
        public string TacacsType;

        /// <summary>
        /// The underscore names join two labels in one field, and their text joins two phrases with
        /// a dash, so one string serves a field whose meaning depends on the message direction.
        /// </summary>
        public string UsernameLength_Response;
        public string PasswordLength_Reason;
        public string Reason;
        public string Result1;
        public string DestinationAddress;
        public string Line;
        public string Result2;
        public string Result3;
        public string Tunnel;


        /// <summary>
        /// IEEE 802.11 frame-control labels. FromDS and ToDS, MoreData and MoreFragments are
        /// separate entries, one for each bit the frame control field carries.
        /// </summary>
        public string FrameControlFiled;
        public string SubType;
        public string FromDS;
        public string MacFrme;
        public string ToDS;
        public string Retry;
        public string PowerManagement;
        public string MoreData;
        public string MoreFragments;
        public string Wep;
        public string Order;
        /// <summary>
        /// 802.1Q VLAN tag labels: CFI stays an acronym and VLanId holds a mixed Latin phrase.
        /// </summary>
        public string IEEE802_1Q;
        public string CFI;
        public string VLanId;
        /// <summary>
        /// The last four fields are not packet labels but user-facing messages: a notice that a
        /// change applies after restart, an empty package list error, an unrecognized file type
        /// error, and a generic exception caption.
        /// </summary>
        public string WillAfterTakeEffectAfterRestarting;
        public string PkgListCannotNull;
        public string FileTypeCannotRecognize;
        public string WeException;
        /// <summary>
        /// The constructor only assigns literals: it takes no arguments, reads no settings and
        /// cannot fail, so every instance ends up with identical text.
        /// </summary>
        public LanguageMode()
        {
            Length = "Длинна";
            Bytes = "Байт";
            Time = "Время";
            // These two values keep a colon and trailing space inside the literal, which sets the
            // separator for any text built by concatenation with them.
            TitleDstAddress = "Целевой адрес: ";
            TitleSrcAddress = "Адрес отправителя: ";
            Destination = "Цель";
            Source = "Источник";
            Type = "Тип";
            MAC = "МАК";
            Password = "Пароль";
            Extra = "Дополнительные байты";
            Data = "Данные";
            Size = "Размер";
            Protocol = "Протокол";
            Address = "Адрес";
            Code = "Код";
            Version = "Версия";
            HeaderLength = "Длина заголовка";
            Flags = "Флаги";
            ReservedBits = "Зарезервированные биты";
            Correct = "Верный";
            NextHeader = "Следующий заголовок";
            SequenceNumber = "Порядковый номер";
            AcknowledgmentNumber = "Номер подтверждения";
            Checksum = "Контрольная сумма";
            Offset = "Смещение";
            Options = "Параметры";
            NetworkMask = "Маска сети";
            UnusedBits = "Неиспользуемые биты";
            IPAddress = "IP-адрес";
            PayloadLength = "Длина полезной нагрузки";
            HeaderChecksum = "Контрольная сумма заголовка";
            Name = "Имя";
            Class = "Класс";
            ErrorData = "Пакет ошибки";
            DataLength = "Длина данных";
            // Lowercase word form, kept distinct from the capitalized Bytes value on the line
            // above Frame's group.
            BytesSize = "байтов";
            Frame = "Фрейм";
            LinkLayerType = "Тип канального уровня";
            EthernetII = "Ethernet II";
            WakeOnLan = "Wake On Lan";
            SyncStream = "Синхронный поток";
            LLDP = "LLDP";
            PPPoE = "PPP через Ethernet";
            SessionID = "Идентификатор сессии";
            PPP = "PPP";
            Control = "Управление";
            CiscoHDLC = "CiscoHDLC";
            Identifier = "Идентификатор";
            LinkLayerAddressType = "Тип адреса канального уровня";
            LinkLayerAddressLength = "Длина адреса канального уровня";
            LCP = "LCP";
            SLL = "SLL";
            Operation = "Операция";
            ARP = "ARP";
            HardwareType = "Тип оборудования";
            ProtocolType = "Тип протокола";
            HardwareSize = "Размер оборудованиья";
            ProtocolSize = "Размер протокола";
            SenderHardwareAddress = "Аппаратный адрес отправителя";
            SenderProtocolAddress = "Адрес протокола отправителя";
            TargetHardwareAddress = "Аппарантый адрес назначения";
            TargetProtocolAddress = "адрес протокола назначения";
            IPv4 = "IPv4";
            DifferentiatedServices = "Дифференцированные сервисы(DSCP)";
            TotalLength = "Общая длина";
            Identification = "Идентификация";
            DontFragment = "Не фрагментировать";
            MoreFragment = "Еще фрагмент";
            FragmentOffset = "Смещение фрагмента";
            TimeToLive = "Времы жизни";
            IPv6 = "IPv6";
            TrafficClass = "Класс трафика";
            DifferentiatedServicesField = "Поле дифференциации услуги";
            ECT_ECN_CapableTransport = "ECT(ECN-поддерживается транспортом)";
            ECN_CE = "ECN-CE";
            FlowLabel = "Метка потока";
            HopLimit = "Ограничение переходов";
            ICMPv4 = "ICMPv4";
            Next_HopMTU = "Следующий переход MTU";
            AdvertisementCount = "Количество объявлений";
            AddressEntrySize = "Размер записи адреса";
            LifeTime = "Время жизни";
            ICMPv6 = "ICMPv6";
            IGMPv2 = "IGMPv2";
            MaxResponseTime = "Максимальное время отклика";
            RGMP = "RGMP";
            GroupAddress = "Адрес группы";
            AH = "AH";
            SPI = "SPI";
            SecurityParametersIndex = "Индекс параметров безопасности";
            ICV = "ICV";
            ESP = "ESP";
            ESPSPI = "ESP SPI";
            ESPSequence = "ESP Последовательность";
            MessageType = "Тип сообщения";
            RouterID = "идентификатор роутера";
            AreaID = "идентификатор зоны";
            AuthType = "Авторизация тип";
            AuthData = "Авторизация данные";
            OSPFv2 = "OSPFv2";
            HelloPacke = "Пакет Hello";
            HelloInterval = "Промежуток Hello";
            RouterPriority = "Приоритет роутера";
            RouterDeadInterval = "Выделенный роутер";
            DesignatedRouter = "Выделенное назначение для роутера";
            BackupDesignatedRouter = "Резервное выделенное назначение для роутера";
            ActiveNeighbor = "Активные соседи";
            InterfaceMTU = "MTU интерфейса";
            DDSequence = "Последовательность DD";
            OtherData = "Другие данные";
            LinkStateRequest = "Запрос состояния канала";
            DatabaseDescription = "Описание базы данных";
            LSType = "Тип LS";
            LinkStateID = "ID состояния канала";
            AdvertisingRouter = "Анонсируемый роутер";
            LinkStateUpdate = "Обновление состояния канала";
            NumberOfLSAs = "Количество LSA";
            LSAData = "Данные LSA";
            LinkStateAcknowledgment = "Подтверждение состояния канала";
            LSAge = "Возраст LSA";
            LSSequenceNumber = "Порядковый номер LSA";
            LSChecksum = "Контрольная сумма LSA";
            GREv0 = "GREv0";
            GREv1 = "GREv1";
            // The pipe characters are literal text, not separators parsed by this class; the
            // string is shown as a single label.
            CRKSsAFlagsVersion = "C|R|K|S|s|A|Флаги|Версия";
            ChecksumPresent = "Контрольная сумма представлена";
            RoutingPresent = "Маршрутизирующая информация представлена";
            KeyPresent = "ключ представлен";
            SequenceNumberPresent = "Порядковый номер представлен";
            StrictSourceRoute = "Строгий маршрут от источника";
            RecursionControl = "Управление рекурсией";
            Key = "Ключ";
            AcknowledgmentSequenceNumberPresent = "Подтвердить порядковый номер присутствует";
            CallID = "Call ID";
            UDP = "UDP";
            SrcPort = "Порт источника";
            DstPort = "Порт назначения";
            // Same text as SrcPort and DstPort above, so both pairs print identically.
            SourcePort = "Порт источника";
            DestinationPort = "Порт назначения";
            UDPLite = "UDP-Lite";
            ChecksumCoverage = "Контрольная сумма охвата";
            TCP = "TCP";
            DataOffset = "Смещение данных";
            WindowSize = "Размер окна";
            HTTP = "HTTP";
            SMTP = "SMTP";
            POP3 = "POP3";
            FTP = "FTP";
            SSDP = "SSDP";
            DNS = "DNS";
            TransactionID = "Идентификатор сообщения";
            MessageIsQuery = "Сообщение это запрос";
            MessageIsResponse = "Сообщение это ответ";
            Response = "Ответ";
            StandarQuery = "Стандартный запрос";
            OppositeQuery = "Обратный запрос";
            ServerStatusQuery = "запрос состояния сервера";
            Undefined = "Не определен";
            ServerIsNotAuthorityForAomain = "Сервер не несет ответственности за домен";
            ServerForAomain = "Ответственный сервер за домен";
            MessageNoTruncated = "Сообщение не усечено";
            MessageTruncated = "Сообщение усеченно";
            DontQueryRecursively = "Не обрабатывать запрос рекурсивно";
            DoQueryRecursively = "Обрабатывать запрос рекурсивно";
            RecursionDesired = "Рекурсия желательна";
            Servercandorecursivequeries = "Возможно рекурсивное обращение к серверу";
            Servercantdorecursivequeries = "Невозможно рекурсивное обращение к серверу";
            RecursionAvaiable = "Рекурсия доступна";
            NoError = "Нет ошибок";
            FormatError = "Ошибка формата";
            DnsServerError = "Ошибка сервера DNS";
            DomainParametersError = "Ошибка параметров домена";
            Typeisnotsupported = "Тип не поддерживается";
            ManagementBanned = "Управление запрещено";
            ReplyCode = "Код ответа";
            // The four section-count values end in a colon with no space.
            Questions = "Вопросов:";
            AnswerRRs = "Ответы RRs:";
            AuthorityRRs = "Полномочные RRs:";
            AdditionalRRs = "Дополнительно RRs:";
            TTL = "TTL";
            DHCP = "DHCP";
            BootRequest = "Загрузка запроса";
            BootReply = "Ответ загрузки";
            OpCode = "OpCode";
            // Same text as HardwareType, so the two fields print identically.
            HarewareType = "Тип оборудования";
            HarewareAddressLength = "Длина аппаратного адреса";
            Hops = "Прыжки";
            XID = "XID";
            Seconds = "Секунды";
            NoBroadcast = "Без широковещательного режима";
            Broadcast = "Широковещательный режим";
            ReservedFlags = "Резервные флаги";
            ClientIPAddress = "IP-адрес клиента";
            YourIPAddress = "Ваш IP-адрес";
            ServerIPAddress = "IP-адрес сервера";
            RelayAgentIPAddress = "IP-адрес агента ретрансляции";
            ClientHardAddres = "Аппаратный адрес клиента";
            ServerHostName = "Имя хоста сервера";
            BootFileName = "Имя загрузочного файла";
            MagicCookie = "Волшебное печенье";
            OptionType = "Тип опции";
            // Value, Valid and Invalid each end in a colon with no space after it.
            Value = "Значение:";
            RIPv1 = "RIPv1";
            RIPv2 = "RIPv2";
            RIP = "RIP";
            Command = "Команда";
            Family = "Семейство";
            Metric = "Метрика";
            NextHops = "Следующие переходы";
            Valid = "Валидный:";
            Invalid = "Невалидный:";
            IGMPv1 = "IGMPv1";
            DBDescription = "Описание DB";
            Nonce = "Одноразовое";
            UrgentPointer = "Срочный указатель";
            ErrorPakcet = "Пакет ошибки";
            Authoritative = "Авторитетный";
            Truncated = "Усеченный";
            RouterTag = "Тэг маршрутизатора";
            DifferentiatedServicesCodepoint = "Точка кода дифференцированных служб";
            PPPoED = "PPPoE Discovery";
            Pointer = "Указатель";
            OriginateTimestamp = "Исходное временная метка";
            ReceiveTimestamp = "Получить временную метку";
            TransmitTimestamp = "Передать временную метку";
            Bgp = "BGP";
            Mark = "Марка";
            Chap = "CHAP";
            Ipcp = "IPCP";
            Aodv = "AODV";
            Qq = "QQ";
            Number = "Номер";
            Ipcpv6 = "IPv6CP";
            Cbt = "CBT";
            AddressLength = "Длина адреса";
            CCP = "CCP";
            COPS = "COPS";
            ClientType = "Тип клиента";
            MessageLength = "Длина сообщения";
            BVCP = "BVCP";
            DCAP = "DCAP";
            NNTP = "NNTP";
            ESMTP = "ESMTP";
            Gopher = "Gopher";
            ECHO = "ECHO";
            DCCP = "DCCP";
            CCVal = "CCVal";
            IPP = "IPP";
            IMAP = "IMAP";
            SCTP = "SCTP";
            VerificationTag = "тег проверки";
            Chunk = "Кусок";
            OSPFv3 = "OSPFv3";
            InstanceID = "ID экземпляра";
            InterfaceID = "ID интерфейса";
            HSRP = "HSRP";
            State = "Состояние";
            Hellotime = "Hello time";
            Holdtime = "Время удержания";
            Priority = "Приоритет";
            Group = "Группа";
            AuthenticationData = "Данные аутентификации";
            VirtualIPAddress = "Виртуальный IP-адрес";
            Default = "По умолчанию";
            MGCP = "MGCP";
            POP = "POP";
            RTSP = "RTSP";
            RARP = "RARP";
            EAP = "EAP";
            CiscoSLARP = "Cisco SLARP";
            FCS = "FCS";
            OutgoingSequenceNumber = "Исходящий порядковый номер";
            ReturnedSequenceNumber = "порядковый номер исходящего кадра";
            ECP = "ЭКП";
            Status = "Статус";
            AutonomousSystem = "Autonomous System";
            EGP = "EGP";
            GDOI = "GDOI";
            InitiatorCookie = "Оформление инициатора";
            ResponderCookie = "Оповещатель кук";
            NextPayload = "Next Payload";
            ExchangeType = "Тип обмена";
            MessageID = "ID сообщения";
            MjrVersion = "Mjr версия";
            MnrVersion = "Mnr версия";
            Telnet = "Telnet";
            GGP = "GGP";
            GatewayType = "Тип шлюза";
            DSR = "DSR";
            OptionsData = "Опции данных";
            IFMP = "IFMP";
            IHL = "IHL";
            TOS = "TOS";
            PIM = "PIM";
            PGM = "PGM";
            GlobalSourceID = "Глобальный источник ID";
            TSDULength = "TSDU Длина";
            RIPng = "RIPng";
            PrefixLength = "Длина префикса";
            IPv6Prefix = "IPv6 префикс";
            SIP = "SIP";
            Kismet = "Киссет";
            IPX = "IPX";
            PacketLength = "Длина пакета";
            TransportControl = "Управление транспортом";
            DestinationNetwork = "Сеть назначения";
            DestinationNode = "Узел назначения";
            DestinationSocket = "Сокет назначения";
            SourceNetwork = "Сетевой источник";
            SourceNode = "Исходный узел";
            SourceSocket = "Исходный сокет";
            IEEE802_3 = "IEEE 802.3";
            DSAP = "DSAP";
            SSAP = "SSAP";
            LLC = "LLC";
            OrgCode = "Код иерархии";
            EthernetSNAP = "Ethernet SNAP";
            EthernetRaw = "Ethernet Raw";
            AARP = "AARP";
            MSNMS = "MSNMS";
            Rtp = "RTP";
            P = "P";
            X = "X";
            CC = "CC";
            RtpPayloadType = "RTP Тип полезной нагрузки";
            Timestamp = "Временная метка";
            SSRC = "SSRC";
            CSRC = "CSRC";
            Loopback = "Loopback";
            Trip = "Trip";
            // Same text as Type, so this label reads just as the general type label does.
            RripType = "Тип";

            // This value is a transliteration rather than the acronym, unlike most protocol names
            // here, while TacacsType spells the protocol out in words.
            Stun = "Стан";
            StunType = "Тип станции связи";
            Tacacs = "Tacacs";
            TacacsType = "тип контроллера доступа к терминалу";
            // These combined labels put the two meanings on either side of a spaced dash, matching
            // the underscore in their field names.
            UsernameLength_Response = "Имя пользователя - Ответ";
            PasswordLength_Reason = "Длина пароля - Причина";
            Reason = "Причина";
            Result1 = "Результат 1";
            DestinationAddress = "Адрес назначения";
            Line = "Линия";
            Result2 = "Результат 2";
            Result3 = "Результат 3";
            Tunnel = "Туннель";


            // 802.11 frame-control values; FromDS and ToDS keep the DS acronym inside the
            // translated phrase.
            FrameControlFiled = "Управляющее поле рамы";
            SubType = "Подтип";
            FromDS = "От DS";
            MacFrme = "Мак-кадр";
            ToDS = "С DS";
            Retry = "Повторить попытку";
            PowerManagement = "управление питанием";
            MoreData = "Больше данных";
            MoreFragments = "Больше фрагментов";
            Wep = "WEP";
            Order = "Порядок";
            IEEE802_1Q = "IEEE 802.1Q";
            CFI = "CFI";
            VLanId = "VLAN ID";
            // The final four values are full messages rather than field labels, and none ends in a
            // colon, so they can stand on their own in a dialog or status line.
            WillAfterTakeEffectAfterRestarting = "Вступит в силу после перезапуска";
            PkgListCannotNull = "Список пакетов не может быть пустым";
            FileTypeCannotRecognize = "Тип файла не распознан";
            WeException = "Исключение";
        }
    }
}
