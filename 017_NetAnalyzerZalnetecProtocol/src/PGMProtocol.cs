/*
 * Describes a 16-byte PGM header layout and reads its fields out of a byte array. PGMFields holds
 * each field's width and offset, where every offset is the previous offset plus that field's
 * width. PGMPacket keeps the array it was given and does no parsing up front. Each getter slices
 * rawData again on every access, so fields are decoded lazily and reflect any later change to
 * rawData.
 */
using System;
using System.Linq;
using NetAnalyzer.Utils.PacketUtils;
using NetAnalyzer.Log;

namespace NetAnalyzer.ZalnetecProtocol
{
    public struct PGMFields
    {
        public static readonly int SourcePort = 2;
        public static readonly int DestinationPort = 2;
        public static readonly int Flags = 1;
        public static readonly int Options = 1;
        public static readonly int Checksum = 2;
        public static readonly int GlobalSourceID = 6;
        public static readonly int TSDULength = 2;
        public static readonly int SourcePortPostion = 0;
        /// <summary>
        /// Static field initializers run in textual order, so each position must come after the
        /// fields it sums; moving one above its inputs would read 0. Offsets resolve to 0, 2, 4, 5,
        /// 6, 8 and 14.
        /// </summary>
        public static readonly int DestinationPortPostion = SourcePortPostion + SourcePort;
        public static readonly int FlagsPostion = DestinationPortPostion + DestinationPort;
        public static readonly int OptionsPostion = FlagsPostion + Flags;
        public static readonly int ChecksumPostion = OptionsPostion + Options;
        public static readonly int GlobalSourceIDPostion = ChecksumPostion + Checksum;
        public static readonly int TSDULengthPostion = GlobalSourceIDPostion + GlobalSourceID;
        /// <summary>
        /// The header length and the payload offset are computed the same way and are both 16.
        /// </summary>
        public static readonly int PacketHeadLength = TSDULengthPostion + TSDULength;
        public static readonly int PayloadPostion = TSDULengthPostion + TSDULength;
    }

    /// <summary>
    /// PGM协议
    /// </summary>
    public class PGMPacket
    {
        public byte[] rawData { get; set; }
        public PGMPacket(byte[] data)
        {
            // The array is only stored, not validated; a buffer shorter than 16 bytes makes the
            // Flags and Options indexers throw IndexOutOfRangeException, while the Skip/Take
            // getters just receive fewer bytes.
            rawData = data;
        }

        public int PacketHeadLength { get { return PGMFields.PacketHeadLength; } }
        public UInt16 SourcePort { get { return rawData.Skip(PGMFields.SourcePortPostion).Take(PGMFields.SourcePort).ToArray().ReverseByteToUInt16(); } }
        public UInt16 DestinationPort { get { return rawData.Skip(PGMFields.DestinationPortPostion).Take(PGMFields.DestinationPort).ToArray().ReverseByteToUInt16(); } }
        public byte Flags { get { return rawData[PGMFields.FlagsPostion]; } }
        /// <summary>
        /// The top two bits of Flags give the version and the low four bits give the type, e.g.
        /// 0x45 gives Version 1 and PGMType 5; bits 4-5 are not exposed.
        /// </summary>
        public int Version { get { return (Flags & 0xc0) >> 6; } }
        public int PGMType { get { return (Flags & 0x0f); } }
        public byte Options { get { return rawData[PGMFields.OptionsPostion]; } }
        /// <summary>
        /// E, N, T and P each isolate one Options bit (7, 6, 1, 0), e.g. Options 0xC1 gives E=1,
        /// N=1, T=0, P=1.
        /// </summary>
        public int E { get { return (Options & 0x80) >> 7; } }
        public int N { get { return (Options & 0x40) >> 6; } }
        public int T { get { return (Options & 0x02) >> 1; } }
        public int P { get { return Options & 0x01; } }
        public UInt16 Checksum { get { return rawData.Skip(PGMFields.ChecksumPostion).Take(PGMFields.Checksum).ToArray().ReverseByteToUInt16(); } }
        public String GlobalSourceID { get { return rawData.Skip(PGMFields.GlobalSourceIDPostion).Take(PGMFields.GlobalSourceID).ToArray().ByteToString(); } }
        public UInt16 TSDULength { get { return rawData.Skip(PGMFields.TSDULengthPostion).Take(PGMFields.TSDULength).ToArray().ReverseByteToUInt16(); } }
        /// <summary>
        /// The payload is everything from offset 16 to the end of the array, whatever TSDULength
        /// says.
        /// </summary>
        public byte[] PayloadData { get { return rawData.Skip(PGMFields.PayloadPostion).ToArray(); } }
    }
}
