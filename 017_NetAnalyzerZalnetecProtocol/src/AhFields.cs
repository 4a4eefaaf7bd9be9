/*
 * Holds the byte widths and start offsets of the fixed AH header fields that AhPacket uses to
 * slice its raw array. The static constructor sets every width first. It then builds each offset
 * as the previous offset plus the previous width, so each width must be assigned before any offset
 * that depends on it.
 */
using System.Runtime.CompilerServices;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>AH协议头部域常数</summary>
    public struct AhFields
    {
        public static readonly int NextHeader;
        public static readonly int Length;
        public static readonly int BitsReserved;
        public static readonly int SecurityParametersIndex;
        public static readonly int SequenceNumber;

        public static readonly int NextHeaderPostion;
        public static readonly int LengthPostion;
        public static readonly int BitsReservedPostion;
        public static readonly int SecurityParametersIndexPostion;
        public static readonly int SequenceNumberPostion;

        public static readonly int PayloadDataPostion;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static AhFields()
        {
            NextHeader = 1;
            Length = 1;
            BitsReserved = 2;
            SecurityParametersIndex = 4;
            SequenceNumber = 4;

            // Resulting offsets: next header 0, length 1, reserved 2 to 3, security parameters
            // index 4 to 7, sequence number 8 to 11, payload from 12.
            NextHeaderPostion = 0;
            LengthPostion = NextHeader + NextHeaderPostion;
            BitsReservedPostion = Length + LengthPostion;
            SecurityParametersIndexPostion = BitsReserved + BitsReservedPostion;
            SequenceNumberPostion = SecurityParametersIndex + SecurityParametersIndexPostion;

            PayloadDataPostion = SequenceNumber + SequenceNumberPostion;
        }
    }
}
