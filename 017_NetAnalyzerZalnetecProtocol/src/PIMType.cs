namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Representations of values for PIM Header Type value.
    /// </summary>
    /// <remarks>http://tools.ietf.org/html/rfc4601#section-4.9</remarks>
    public enum PIMType : byte
    {
        ///<summary>Hello</summary>
        Hello = 0,
        ///<summary>Register</summary>
        Register = 1,
        ///<summary>Register-Stop</summary>
        RegisterStop = 2,
        ///<summary>Join/Prune</summary>
        JoinPrune = 3,
        ///<summary>Bootstrap</summary>
        Bootstrap = 4,
        ///<summary>Assert</summary>
        Assert = 5,
        ///<summary>Graft</summary>
        Graft = 6,
        ///<summary>Graft-Ack</summary>
        GraftAck = 7,
        ///<summary>Candidate-RP-Advertisement</summary>
        CandidateRPAdvertisement = 8,
        ///<summary>Refresh</summary>
        StateRefresh = 9 
    }
}
