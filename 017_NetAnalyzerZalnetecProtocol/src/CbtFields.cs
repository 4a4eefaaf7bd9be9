/*
 * Lays out the start of the CBT header: a one-byte version and type, a one-byte address length and
 * a two-byte checksum. Each offset is built as the previous offset plus the previous width.
 */
using System.Runtime.CompilerServices;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>CBT协议头部域常数</summary>
    public struct CbtFields
    {
        public static readonly int VersionType;
        public static readonly int AddressLength;
        public static readonly int Checksum;

        public static readonly int VersionTypePostion;
        public static readonly int AddressLengthPostion;
        public static readonly int ChecksumPostion;
        public static readonly int PayloadPostion;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static CbtFields()
        {
            VersionType = 1;
            AddressLength = 1;
            Checksum = 2;

            VersionTypePostion = 0;
            AddressLengthPostion = VersionTypePostion + VersionType;
            ChecksumPostion = AddressLengthPostion + AddressLength;
            // Resulting offsets: version and type 0, address length 1, checksum 2 to 3, payload
            // from 4.
            PayloadPostion = ChecksumPostion + Checksum;
        }
    }
}
