namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>Command types for RIPng packets.</summary>            
    public enum RIPngCommandType : byte
    {
        ///<summary>Request</summary>
        Request =  1,
        ///<summary>Response</summary>
        Response = 2
    }
}
