using System;
using System.Linq;
using System.Text;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Byte layout of the STUN header, each position chained from the previous one. Type is at 0 to
    /// 1, Length at 2 to 3, MagicCookie at 4 to 7, TransactionID at 8 to 19, and the payload starts
    /// at 20.
    /// </summary>
    public struct StunFields
    {
        /// <summary>
        /// StunType域占2个字节
        /// </summary>
        public readonly static int StunType = 2;
        /// <summary>
        /// Length域占2个字节
        /// </summary>
        public readonly static int Length = 2;
        /// <summary>
        /// MagicCookie域占4个字节
        /// </summary>
        public readonly static int MagicCookie = 4;
        /// <summary>
        /// TransactionID域占12个字节
        /// </summary>
        public readonly static int TransactionID = 12;
        /// <summary>
        /// StunType域位置0
        /// </summary>
        public readonly static int StunTypePostion = 0;
        /// <summary>
        /// Length域位置
        /// </summary>
        public readonly static int LengthPostion = StunTypePostion + StunType;
        /// <summary>
        /// MagicCookie域位置
        /// </summary>
        public readonly static int MagicCookiePostion = LengthPostion + Length;
        /// <summary>
        /// TransactionID域位置
        /// </summary>
        public readonly static int TransactionIDPostion = MagicCookiePostion + MagicCookie;
        /// <summary>
        /// 数据内容域位置
        /// </summary>
        public readonly static int PayloadPostion = TransactionIDPostion + TransactionID;
        /// <summary>
        /// 首部长度=PayloadPostion
        /// </summary>
        public readonly static int PacketHeadLength = TransactionIDPostion + TransactionID;

    }

    /// <summary>
    /// Reads STUN header fields at the offsets in StunFields. The header is always treated as 20
    /// bytes, whatever the buffer length.
    /// </summary>
    public class StunPacket
    {
        public byte[] rawData { get; set; }

        public StunPacket(byte[] data)
        {
            rawData = data;
        }

        /// <summary>
        /// The fixed value from StunFields (20), not taken from the packet.
        /// </summary>
        public Int32 PacketHeadLength {
            get
            {
                return StunFields.PacketHeadLength;
            }
        }
        public StunType StunType
        {
            get
            {
                return (StunType)ByteToEntity.H2NUShort(ByteToEntity.GetBytes(this.rawData, StunFields.StunTypePostion, StunFields.StunType));
            }
        }
        /// <summary>
        /// The value is the 16-bit Length field as sent, read in network order. It is not checked
        /// against the size of rawData.
        /// </summary>
        public UInt16 Length
        {
            get
            {
                return ByteToEntity.H2NUShort(ByteToEntity.GetBytes(rawData, StunFields.LengthPostion, StunFields.Length));
            }
        }
        public byte[] MagicCookie
        {
            // Skip and Take never throw here. A short buffer gives a shorter or empty array
            // instead.
            get { return this.rawData.Skip(StunFields.MagicCookiePostion).Take(StunFields.MagicCookie).ToArray(); }
        }
        public byte[] TransactionID
        {
            get { return this.rawData.Skip(StunFields.TransactionIDPostion).Take(StunFields.TransactionID).ToArray(); }
        }
        public byte[] PayloadData
        {
            get
            {
                // Everything from offset 20 on. Nothing is trimmed to the Length field, so
                // trailing bytes are included.
                return this.rawData.Skip(StunFields.PayloadPostion).ToArray();
            }
        }



    }
}
