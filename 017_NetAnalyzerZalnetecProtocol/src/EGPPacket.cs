/*
 * Reads an EGP header straight out of a byte array, with EGPFields supplying each field's size and
 * an offset built by adding the sizes in order. EGPPacket keeps the caller's array and parses
 * nothing up front. Every property reads its bytes when it is called, so a short array fails only
 * when a field past its end is read. Two-byte fields go through the Sub and ToUShort helpers.
 */
using System;
using System.Linq;
using NetAnalyzer;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>EGP 头部 (RFC 904): Version 0, Type 1, Code 2, Status 3, Checksum 4, AS 6, Sequence 8</summary>
    public struct EGPFields
    {
        /// <summary>
        /// Field sizes in bytes. Static initializers run in textual order, so these must stay above
        /// the positions that add them up; otherwise those positions would be built from zeros.
        /// </summary>
        public static readonly int Version = 1;
        public static readonly int Type = 1;
        public static readonly int Code = 1;
        public static readonly int Status = 1;
        public static readonly int Checksum = 2;
        public static readonly int AutonomousSystem = 2;
        public static readonly int Sequence = 2;

        /// <summary>
        /// The offsets come out as Version 0, Type 1, Code 2, Status 3, Checksum 4,
        /// AutonomousSystem 6 and Sequence 8. PayloadPostion is 10, the first byte after the
        /// ten-byte header.
        /// </summary>
        public static readonly int VersionPostion = 0;
        public static readonly int TypePostion = VersionPostion + Version;
        public static readonly int CodePostion = TypePostion + Type;
        public static readonly int StatusPostion = CodePostion + Code;
        public static readonly int ChecksumPostion = StatusPostion + Status;
        public static readonly int AutonomousSystemPostion = ChecksumPostion + Checksum;
        public static readonly int SequencePostion = AutonomousSystemPostion + AutonomousSystem;
        public static readonly int PayloadPostion = SequencePostion + Sequence;
    }

    public class EGPPacket
    {
        public byte[] rawData { get; set; }

        public EGPPacket(byte[] data )
        { 
            // 数据格式 
/*
            0        0        1         1         2         2        3
         0        8         6         4         2         0        8
       +--------+--------+--------+--------+--------+--------+--------+
       |  Version|  Type  |  Code  | Status |        Checksum          |
       +--------+--------+--------+--------+--------+--------+--------+
       |       Autonomous System          |           Sequence        |
       +--------+--------+--------+--------+--------+--------+--------+
*/
            this.rawData = data; 
        }
        
            /// <summary>
            /// Returns the length of the whole stored array, payload included, not a fixed header
            /// size.
            /// </summary>
            public int PacketHeadLength
            {
                get
                {
                    return this.rawData.Length;
                }
            }
            public byte Version
            {
                get
                {
                    return this.rawData[EGPFields.VersionPostion];
                }
            }
            /// <summary>
            /// The raw byte is cast to EgpType without a range check, so a value with no named
            /// member still comes through as a number.
            /// </summary>
            public EgpType Type
            {
                get
                {
                    return (EgpType)this.rawData[EGPFields.TypePostion];
                }
            }
            public byte Code
            {
                get
                {
                    return this.rawData[EGPFields.CodePostion];
                }
            }
            public byte Status
            {
                get
                {
                    return this.rawData[EGPFields.StatusPostion];
                }
            }
            public ushort Checksum
            {
                get
                {
                    return this.rawData.Sub(EGPFields.ChecksumPostion, EGPFields.Checksum).ToUShort();
                }
                
            }

            public ushort AutonomousSystem
            {
                get
                {
                    return this.rawData.Sub(EGPFields.AutonomousSystemPostion, EGPFields.AutonomousSystem).ToUShort();
                }
                
            }
            
            public ushort Sequence
            {
                get
                {
                    return this.rawData.Sub(EGPFields.SequencePostion, EGPFields.Sequence).ToUShort();
                }
                
            }
            
            public byte[] PayloadData
            {
                get
                {
                    // Copies every byte from offset 10 on; an array of ten bytes or fewer gives an
                    // empty array rather than an error.
                    return this.rawData.Skip(EGPFields.PayloadPostion).ToArray();
                }
            }
    }
}
