/*
 * Describes the four-byte SCTP chunk header: type byte at 0, flags byte at 1 and a two-byte length
 * at 2, so PacketHeadLength and PayloadPostion are both 4.
 */
namespace NetAnalyzer.ZalnetecProtocol
{
    public struct SctpChunkFields
    {
        public static readonly int ChunkType;
        public static readonly int ChunkFlags;
        public static readonly int ChunkLength;
        public static readonly int ChunkTypePostion;
        public static readonly int ChunkFlagsPostion;
        public static readonly int ChunkLengthPostion;
        public static readonly int PayloadPostion;
        public static readonly int PacketHeadLength;

        static SctpChunkFields()
        {
            SctpChunkFields.ChunkType = 1;
            SctpChunkFields.ChunkFlags = 1;
            SctpChunkFields.ChunkLength = 2;
            SctpChunkFields.ChunkTypePostion = 0;
            SctpChunkFields.ChunkFlagsPostion = SctpChunkFields.ChunkTypePostion + SctpChunkFields.ChunkType;
            SctpChunkFields.ChunkLengthPostion = SctpChunkFields.ChunkFlagsPostion + SctpChunkFields.ChunkFlags;
            SctpChunkFields.PacketHeadLength = SctpChunkFields.ChunkLengthPostion + SctpChunkFields.ChunkLength;
            // Same sum as PacketHeadLength; SctpChunkPacket skips these 4 bytes and then takes
            // ChunkLength minus 4, so a length of 20 yields 16 payload bytes.
            SctpChunkFields.PayloadPostion = SctpChunkFields.ChunkLengthPostion + SctpChunkFields.ChunkLength;
        }
    }
}
