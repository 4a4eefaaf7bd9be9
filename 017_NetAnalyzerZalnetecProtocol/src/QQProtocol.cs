/*
 * Describes a QQ packet header and reads its fields from a byte array. QqFields chains widths into
 * offsets: Flag at 0, Version at 1, Command at 3, Sequence at 5, the QQ number at 7 and the
 * payload at 11. QqPacket stores the array and re-slices it on each property read.
 */
using System;
using System.Linq;
using NetAnalyzer.Utils.PacketUtils;

namespace NetAnalyzer.ZalnetecProtocol
{
    public struct QqFields
    {
        public static readonly int Flag = 1;
        public static readonly int Version = 2;
        public static readonly int Command = 2;
        public static readonly int Sequence = 2;
        public static readonly int QQNumber = 4;

        public static readonly int FlagPostion = 0;
        public static readonly int VersionPostion = FlagPostion + Flag;
        public static readonly int CommandPostion = VersionPostion + Version;
        public static readonly int SequencePostion = CommandPostion + Command;
        public static readonly int QQNumberPostion = SequencePostion + Sequence;
        /// <summary>
        /// The payload offset works out to 11, after the 1+2+2+2+4 header bytes.
        /// </summary>
        public static readonly int PayloadPostion = QQNumberPostion + QQNumber;
    }

    public class QqPacket
    {
        public byte[] rawData { get; set; }

        public QqPacket(byte[] data)
        {
            rawData = data;
        }

        public int PacketHeadLength { get { return rawData.Length; } }
        public byte Flag { get { return rawData[QqFields.FlagPostion]; } }
        public UInt16 Version { get { return rawData.Skip(QqFields.VersionPostion).Take(QqFields.Version).ToArray().ReverseByteToUInt16(); } }
        /// <summary>
        /// The two command bytes are decoded and cast to QqCommandType, and values outside the enum
        /// still convert.
        /// </summary>
        public QqCommandType Command { get { return (QqCommandType)rawData.Skip(QqFields.CommandPostion).Take(QqFields.Command).ToArray().ReverseByteToUInt16(); } }
        public UInt16 Sequence { get { return rawData.Skip(QqFields.SequencePostion).Take(QqFields.Sequence).ToArray().ReverseByteToUInt16(); } }
        /// <summary>
        /// The four bytes at offsets 7 to 10 are decoded by ReverseByteToUInt into the 32-bit
        /// number.
        /// </summary>
        public UInt32 QQNumber { get { return rawData.Skip(QqFields.QQNumberPostion).Take(QqFields.QQNumber).ToArray().ReverseByteToUInt(); } }
        /// <summary>
        /// Decodes Command again on each call and returns its caption via GetCaption.
        /// </summary>
        public String Commandzh_CN { get { return Command.GetCaption(); } }

        /// <summary>
        /// The payload is every byte from offset 11 onward.
        /// </summary>
        public byte[] PayloadData { get { return rawData.Skip(QqFields.PayloadPostion).ToArray(); } }
    }
}
