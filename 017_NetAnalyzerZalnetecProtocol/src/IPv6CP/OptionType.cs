namespace NetAnalyzer.ZalnetecProtocol.IPv6CP
{
    /// <summary>
    /// Representations of values for the Internet Protocol Control Protocol Option Type field.
    /// </summary>
    /// <remarks>http://www.iana.org/assignments/point-to-point-protocol-parameters/point-to-point-protocol-parameters.xml</remarks>
    public enum OptionType : byte
    {
        ///<summary>InterfaceIdentifier</summary>
        InterfaceIdentifier = 1,
        ///<summary>IPv6-Compression-Protocol</summary>
        IPv6CompressionProtocol = 2            
    }
}
