namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Tacacs types.
    /// </summary>
    /// <remarks>http://www.networksorcery.com/enp/protocol/tacacs.htm</remarks>
    public enum TacacsType : byte
    {
        ///<summary>Don"t know what to do with this type</summary>
        Unknown = 0,
        ///<summary>Initiate a username/password session</summary>
        Login = 1,
        ///<summary>Message is in response to a previously sent message</summary>
        Response = 2,
        ///<summary>Request to change a password</summary>
        Change = 3,
        ///<summary>Request for second TCP header information</summary>
        Follow = 4,
        ///<summary>Connect to port</summary>
        Connect = 5,
        ///<summary>Enter super user mode</summary>
        SuperRuser = 6,
        ///<summary>Session logout</summary>
        Logout = 7,
        ///<summary>Restart</summary>
        Reload = 8,
        ///<summary>Turn on SLIP/PPP/ARAP (PPP Option 64)</summary>
        SlipOn = 9,
        ///<summary>Turn off SLIP/PPP/ARAP</summary>
        SlipOff = 10,
        /// <summary>Escape character (PPP Option 65)</summary>
        SlipAddr = 11
    }
}
