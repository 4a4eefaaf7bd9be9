/*
 * Reads a four-byte DCAP header from a byte array. DCAPFields places the protocol/version byte at
 * 0, the type at 1 and a two-byte length at 2 to 3. DCAPPacket reads each field from rawData when
 * its property is called.
 */
using System;
using System.Linq;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    public struct DCAPFields
    {
        public static readonly int ProtocolVersion = 1;
        public static readonly int Type = 1;
        public static readonly int Length = 2;
        public static readonly int ProtocolVersionPostion = 0;
        public static readonly int TypePostion = ProtocolVersionPostion + ProtocolVersion;
        public static readonly int LengthPostion = TypePostion + Type;
        /// <summary>
        /// The header length and the payload offset are both 4. The initializers run in declaration
        /// order, so these sums hold only with this field order.
        /// </summary>
        public static readonly int PacketHeadLength = LengthPostion + Length;
        public static readonly int PayloadPostion = LengthPostion + Length;
    }
    public class DCAPPacket
    {
        public byte[] rawData { get; set; }
        public DCAPPacket(byte[] data)
        {
            this.rawData = data;
        }
        public int PacketHeadLength
        {
            get
            {
                return DCAPFields.PacketHeadLength;
            }
        }
        public byte ProtocolVersion
        {
            get
            {
                return this.rawData[DCAPFields.ProtocolVersionPostion];
            }
        }
        public DCAPType Protocol
        {
            get
            {
                // Splits byte 0 into nibbles, so 0x12 gives Protocol 1 and Version 2. Protocol and
                // Type both cast to DCAPType, Protocol from this high nibble and Type from byte 1.
                return (DCAPType)(byte)(((int)this.ProtocolVersion & 0xF0) >> 4);
            }
        }
        public int Version
        {
            get
            {
                return (int)this.ProtocolVersion & 0x0F;
            }
        }
        public DCAPType Type
        {
            get
            {
                return (DCAPType)this.rawData[DCAPFields.TypePostion];
            }
        }
        public UInt16 Length
        {
            get
            {
                return this.rawData.Skip(DCAPFields.LengthPostion, DCAPFields.Length).ToUInt16();
            }
        }
        public byte[] PayloadData
        {
            get
            {
                return this.rawData.Skip(DCAPFields.PayloadPostion).ToArray();
            }
        }
    }
}
