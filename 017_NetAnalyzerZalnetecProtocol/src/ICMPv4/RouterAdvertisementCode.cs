namespace NetAnalyzer.ZalnetecProtocol.ICMPv4
{
    /// <summary>Codes for router advertisements.</summary>
    /// <remarks>http://www.iana.org/assignments/icmp-parameters/icmp-parameters.xml#icmp-parameters-codes-9</remarks>
    public enum RouterAdvertisementCode : byte
    {
        /// <name>NormalRouterAdvertisement</name>
        /// <remarks>Code 0</remarks>
        NormalRouterAdvertisement = 0,

        /// <name>DoesNotRouteCommonTraffic</name>
        /// <remarks>Code 1</remarks>
        DoesNotRouteCommonTraffic = 1,

        /// <name>Unknow</name>
        /// <remarks>Code 2</remarks>
        Unknow = 2
    }
}
