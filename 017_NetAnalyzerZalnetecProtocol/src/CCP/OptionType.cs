namespace NetAnalyzer.ZalnetecProtocol.CCP
{
    /// <summary>Representations of values for the CCP Option Type field.</summary>
    /// <remarks>http://www.iana.org/assignments/point-to-point-protocol-parameters/point-to-point-protocol-parameters.xml.</remarks>
    public enum OptionType : byte
    {
        /// <summary>OUI</summary>
        OUI = 0,
        /// <summary>Predictor type 1</summary>
        PredictorType1 = 1,
        /// <summary>Predictor type 2</summary>
        Predictortype2 = 2, 
        /// <summary>Puddle Jumper</summary>
        PuddleJumper = 3,
        /// <summary>Hewlett-Packard Co PPC</summary>
        HewlettPackardPPC = 16,
        /// <summary>Stac Electronics LZS</summary>
        LZS = 17, 
        /// <summary>Microsoft Point-To-Point Compression Protocol</summary>
        MPPC_MPPE = 18,
        /// <summary>Gandalf FZA</summary>
        FZA = 19,
        /// <summary>V.42bis compression</summary>
        V42bisCompression = 20,
        /// <summary>BSD LZW Compress</summary>
        BSD = 21,
        /// <summary>LZS-DCP</summary>
        LZSDCP = 23, 
        /// <summary>MVRCA</summary>
        MVRCA = 24,
        /// <summary>DCE</summary>
        DCE = 25, 
        /// <summary>Deflate</summary>
        Deflate = 26,
        /// <summary>V.44 LZJH</summary>
        V44LZJH = 27,
        /// <summary>reserved for proprietary implementations</summary>
        Reserved = 225
    }
}
