namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Representation of values for the OSPF Type field.
    /// </summary>
    /// <remarks>http://www.rfc-editor.org/rfc/rfc1583.txt</remarks>
    public enum OSPFType : byte
    {
        ///<summary>Hello</summary>
        Hello = 1,
        ///<summary>Database Description</summary>
        DatabaseDescription = 2,
        ///<summary>Link State Request</summary>
        LinkStateRequest = 3,
        ///<summary>Link State Update</summary>
        LinkStateUpdate = 4, 
        ///<summary>Link State Acknowledgment</summary>
        LinkStateAcknowledgment = 5 
    }
}
