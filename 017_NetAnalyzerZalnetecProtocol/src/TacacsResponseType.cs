namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// TACACS response types.
    /// </summary>
    /// <remarks>http://www.networksorcery.com/enp/protocol/tacacs.htm</remarks>
    public enum TacacsResponseType : byte
    {
        ///<summary>Username and password were accepted, opening a connection</summary>
        Accepted = 0,
        ///<summary>Username and password were not accepted, the connection remains closed</summary>
        Rejected = 1 
    }
}
