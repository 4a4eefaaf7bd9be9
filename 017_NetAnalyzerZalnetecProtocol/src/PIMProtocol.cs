/*
 * Describes the 4-byte PIM header and decodes it from a byte array. PIMFields chains widths into
 * offsets: Version_Type at 0, RecBits at 1, Checksum at 2, and both the header length and the
 * payload offset at 4. PIMPacket stores the array unchanged and every property re-reads rawData
 * when it is accessed.
 */
using System;
using System.Linq;
using NetAnalyzer.Utils.PacketUtils;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// PIM协议结构定义
    /// </summary>
    public struct PIMFields
    {
        /// <summary>
        /// Version_Type字段占1byte
        /// </summary>
        public static readonly int Version_Type = 1;
        /// <summary>
        /// RecBits字段，保留字段，占1byte
        /// </summary>
        public static readonly int RecBits = 1;
        /// <summary>
        /// 校验和字段，占2bytes
        /// </summary>
        public static readonly int Checksum = 2;

        /// <summary>
        /// Version_Type位置
        /// </summary>
        public static readonly int Version_TypePostion = 0;
        /// <summary>
        /// RecBits字段位置
        /// </summary>
        public static readonly int RecBitsPostion = Version_TypePostion + Version_Type;
        /// <summary>
        /// Checksum字段位置
        /// </summary>
        public static readonly int ChecksumPostion = RecBitsPostion + RecBits;

        /// <summary>
        /// 协议头长度
        /// </summary>
        public static readonly int PacketHeadLength = ChecksumPostion + Checksum;
        /// <summary>
        /// Payload字段位置
        /// </summary>
        public static readonly int PayloadPostion = ChecksumPostion + Checksum;
    }

    /// <summary>
    /// PIM协议
    /// </summary>
    public class PIMPacket
    {
        public byte[] rawData { get; set; }
        public PIMPacket(byte[] data)
        {
            // No length check is done here; reading Version_Type or RecBits on an empty or 1-byte
            // array throws IndexOutOfRangeException.
            rawData = data;
        }

        public int PacketHeadLength { get { return PIMFields.PacketHeadLength; } }
        public byte Version_Type { get { return rawData[PIMFields.Version_TypePostion]; } }
        /// <summary>
        /// The high nibble is the version, e.g. Version_Type 0x23 gives Version 2.
        /// </summary>
        public int Version { get { return (Version_Type & 0xF0) >> 4; } }
        /// <summary>
        /// The low nibble is cast straight to PIMType, so 0x23 gives (PIMType)3; a nibble with no
        /// matching enum member still converts without error.
        /// </summary>
        public ZalnetecProtocol.PIMType PimType { get { return (PIMType)(byte)(Version_Type & 0xF); } }
        public byte RecBits { get { return rawData[PIMFields.RecBitsPostion]; } }
        /// <summary>
        /// The checksum bytes at offsets 2 and 3 are passed to ReverseByteToUInt16 and not verified
        /// against the data.
        /// </summary>
        public ushort Checksum { get { return rawData.Skip(PIMFields.ChecksumPostion).Take(PIMFields.Checksum).ToArray().ReverseByteToUInt16(); } }
        /// <summary>
        /// Everything after the 4-byte header is treated as payload.
        /// </summary>
        public byte[] PayloadData { get { return rawData.Skip(PIMFields.PayloadPostion).ToArray(); } }
    }
}
