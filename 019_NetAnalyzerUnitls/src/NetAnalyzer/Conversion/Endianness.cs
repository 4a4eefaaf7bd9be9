namespace NetAnalyzer.Conversion
{
	/// <summary>
	/// 大小端
	/// </summary>
	public enum Endianness
    {
        /// <summary>
        /// First member has value 0, so an unset Endianness means little-endian.
        /// </summary>
        LittleEndian,
		BigEndian
    }
}
