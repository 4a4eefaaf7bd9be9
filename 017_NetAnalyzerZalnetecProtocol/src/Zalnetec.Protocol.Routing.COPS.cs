/*
 * Reads a COPS common header out of a byte array. COPSFields turns field widths into byte offsets,
 * and COPSPacket's properties index rawData at those offsets on every read, with no caching.
 */
using System;
using System.Linq;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// The widths give these offsets: version byte 0, opcode 1, client type 2 to 3, message length
    /// 4 to 7, and payload from 8. Static readonly initializers run in declaration order, so each
    /// position must stay below the fields it sums, or it would read them as zero.
    /// </summary>
    public struct COPSFields
    {
        public static readonly int VersionReservedS = 1;
        public static readonly int Opcode = 1;
        public static readonly int ClientType = 2;
        public static readonly int MessageLength = 4;

        public static readonly int VersionReservedSPostion = 0;
        public static readonly int OpcodePostion = VersionReservedSPostion + VersionReservedS;
        public static readonly int ClientTypePostion = OpcodePostion + Opcode;
        public static readonly int MessageLengthPostion = ClientTypePostion + ClientType;
        public static readonly int PayloadPostion = MessageLengthPostion + MessageLength;
    }
    public class COPSPacket
    {
        public byte[] rawData { get; set; }
        public COPSPacket(byte[] data)
        {
            this.rawData = data;
        }
        public int PacketHeadLength
        {
            get
            {
                return this.rawData.Length;
            }
        }
        private byte VersionReservedS
        {
            get
            {
                return this.rawData[COPSFields.VersionReservedSPostion];
            }
        }
        public int Version
        {
            get
            {
                // The high nibble is the version and bit 0 is S, so a first byte of 0x11 gives
                // Version 1 and S 1.
                return (int)(this.rawData[COPSFields.VersionReservedSPostion] & 0xF0) >> 4;
            }
        }
        public int S
        {
            get
            {
                return (int)this.rawData[COPSFields.VersionReservedSPostion] & 0x01;
            }
        }
        public CopsOpcodeType Opcode
        {
            get
            {
                return (CopsOpcodeType)this.rawData[COPSFields.OpcodePostion];
            }
        }
        public CopsClientType ClientType
        {
            get
            {
                return (CopsClientType)this.rawData.Skip(COPSFields.ClientTypePostion, COPSFields.ClientType).ToUInt16();
            }
        }
        public int MessageLength
        {
            get
            {
                // Reads four bytes from offset 4 as they stand; the value is not checked against
                // rawData.Length.
                return this.rawData.Skip(COPSFields.MessageLengthPostion, COPSFields.MessageLength).ToInt32();
            }
        }
        public byte[] PayloadData
        {
            get
            {
                // Builds a new array on each call, holding everything from offset 8 on, which is
                // empty when the buffer is exactly eight bytes long.
                return this.rawData.Skip(COPSFields.PayloadPostion).ToArray();
            }
        }
    }
}
