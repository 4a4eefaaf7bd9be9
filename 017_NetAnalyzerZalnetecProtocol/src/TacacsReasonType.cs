namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// TACACS reason types.
    /// </summary>
    /// <remarks>http://www.networksorcery.com/enp/protocol/tacacs.htm</remarks>
    public enum TacacsReasonType : byte
    {
        ///<summary>Unknown, request a username</summary>
        Unknown = 0,
        ///<summary>Login: expiring account</summary>
        Expiring = 1,
        ///<summary>Login: incorrect password entered</summary>
        Password = 2,
        ///<summary>Login: no access allowed</summary>
        Denied = 3,
        ///<summary>Exit command received</summary>
        Quit = 4,
        ///<summary>Disconnected</summary>
        Idle = 5,
        ///<summary>Lost the connection</summary>
        Drop = 6,
        ///<summary>Bad packet received</summary>
        Bad = 7 
    }
}
