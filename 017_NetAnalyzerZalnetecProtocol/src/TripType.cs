namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Representations of values for the TRIP Header Type field.
    /// </summary>
    public enum TripType : byte
    {
        /// <summary>unknow</summary>
        Unknown = 0,
        /// <summary>Update</summary>
        Update = 1,
        /// <summary>关闭</summary>
        NotIfication = 2,
        ///<summary>KeepAlive</summary>
        keepAlive = 3
    }
}
