/*
 * Defines the 12-byte SCTP common header: source port at 0 and destination port at 2, two bytes
 * each, then a four-byte verification tag at 4 and a four-byte checksum at 8, with chunks starting
 * at offset 12.
 */
namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// SCTP 数据包里的各个字段的值
    /// </summary>
    public struct SCTPFields
    {
        public static readonly int SourcePort;
        public static readonly int DestinationPort;
        public static readonly int VerificationTag;
        public static readonly int Checksum;
        public static readonly int SourcePortPostion;
        public static readonly int DestinationPortPostion;
        public static readonly int VerificationTagPostion;
        public static readonly int ChecksumPostion;
        public static readonly int PayloadPostion;

        /// <summary>
        /// Sizes are set before offsets, because each offset adds the size of the field before it.
        /// </summary>
        static SCTPFields()
        {
            SCTPFields.SourcePort = 2;
            SCTPFields.DestinationPort = 2;
            SCTPFields.VerificationTag = 4;
            SCTPFields.Checksum = 4;
            SCTPFields.SourcePortPostion = 0;
            SCTPFields.DestinationPortPostion = SCTPFields.SourcePortPostion + SCTPFields.SourcePort;
            SCTPFields.VerificationTagPostion = SCTPFields.DestinationPortPostion + SCTPFields.DestinationPort;
            SCTPFields.ChecksumPostion = SCTPFields.VerificationTagPostion + SCTPFields.VerificationTag;
            SCTPFields.PayloadPostion = SCTPFields.ChecksumPostion + SCTPFields.Checksum;
        }
    }
}
