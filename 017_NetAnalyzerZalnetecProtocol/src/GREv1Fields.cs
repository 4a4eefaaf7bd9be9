/*
 * Holds GREv1 field sizes and the offsets after the four-byte base header: payload length at 4,
 * call ID at 6 and sequence number at 8. Each offset is derived from the one before.
 */
namespace NetAnalyzer.ZalnetecProtocol
{
    public struct GREv1Fields
    {
        public static readonly int PayloadLength;
        public static readonly int CallID;
        public static readonly int SequenceNumber;

        public static readonly int PayloadLengthPostion;
        public static readonly int CallIDPostion;
        public static readonly int SequenceNumberPostion;

        static GREv1Fields()
        {
            PayloadLength = 2;
            CallID = 2;
            SequenceNumber = 4;

            PayloadLengthPostion = 4;
            CallIDPostion = PayloadLengthPostion + PayloadLength;
            SequenceNumberPostion = CallIDPostion + CallID;
        }
    }
}
