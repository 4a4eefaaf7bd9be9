namespace NetAnalyzer.ZalnetecProtocol.BVCP
{
    /// <summary>
    /// Types of Bridging Control Protocol option contents.
    /// </summary>
    /// <remarks>http://www.ietf.org/rfc/rfc2878.txt</remarks>
    public enum OptionType : byte
    {
        /// <summary>Non-Standardized Media RTP Payload Type</summary>
        BV_NS_RTP_Link_Type = 1,
        /// <summary>Fragmentation &amp; RTP multiplexing</summary>
        BV_FRP = 2,
        /// <summary>
        /// The option values run 1 to 4 without gaps. Any other option byte has no name and prints
        /// as its number.
        /// </summary>
        BV_RTP = 3,
        /// <summary>trigger "no" broadcast or multicast</summary>
        BV_Suppress_Broadcast = 4 
    }
}
