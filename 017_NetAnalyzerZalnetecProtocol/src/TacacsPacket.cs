/*
 * Decodes a fixed 26-byte TACACS header. TacacsFields builds each field's offset from the sizes
 * declared before it, and TacacsPacket reads each field from rawData at those offsets whenever a
 * property is read. Single bytes are indexed directly and two-byte values go through
 * ByteToEntity.H2NUShort. The destination address goes through ByteToEntity.getIP and then
 * IPAddress.Parse, while the Result fields are copied out as raw byte arrays. No length is
 * checked. On a short buffer the indexed fields throw IndexOutOfRangeException, while the
 * Skip/Take fields return shorter or empty arrays.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;

namespace NetAnalyzer.ZalnetecProtocol
{
    public struct TacacsFields
    {
        /// <summary>
        /// Version域占1个字节
        /// </summary>
        public readonly static int Version = 1;
        /// <summary>
        /// TacacsType域也占1个字节
        /// </summary>
        public readonly static int TacacsType = 1;
        /// <summary>
        /// Nonce域也占2个字节
        /// </summary>
        public readonly static int Nonce = 2;
        /// <summary>
        /// UsernameLength_Response域占1个字节
        /// </summary>
        public readonly static int UsernameLength_Response = 1;
        /// <summary>
        /// PasswordLength_Reason域占1个字节
        /// </summary>
        public readonly static int PasswordLength_Reason = 1;
        /// <summary>
        /// Response域占1个字节
        /// </summary>
        public readonly static int Response = 1;
        /// <summary>
        /// Reason域占1个字节
        /// </summary>
        public readonly static int Reason = 1;
        /// <summary>
        /// Result1域占4个字节
        /// </summary>
        public readonly static int Result1 = 4;
        /// <summary>
        /// DestinationAddress域占4个字节
        /// </summary>
        public readonly static int DestinationAddress = 4;
        /// <summary>
        /// DestinationPort域占2个字节
        /// </summary>
        public readonly static int DestinationPort = 2;
        /// <summary>
        /// Line域占2个字节
        /// </summary>
        public readonly static int Line = 2;
        /// <summary>
        /// Result2域占4个字节
        /// </summary>
        public readonly static int Result2 = 4;
        /// <summary>
        /// Result3域占2个字节
        /// </summary>
        public readonly static int Result3 = 2;

        /// <summary>
        /// Version域位置0
        /// </summary>
        public readonly static int VersionPostion = 0;
        /// <summary>
        /// TacacsType域位置
        /// </summary>
        public readonly static int TacacsTypePostion = VersionPostion + Version;
        /// <summary>
        /// Nonce域位置
        /// </summary>
        public readonly static int NoncePostion = TacacsTypePostion + TacacsType;
        /// <summary>
        /// UsernameLength_Response域位置
        /// </summary>
        public readonly static int UsernameLength_ResponsePostion = NoncePostion + Nonce;
        /// <summary>
        /// PasswordLength_Reason域位置
        /// </summary>
        public readonly static int PasswordLength_ReasonPostion = UsernameLength_ResponsePostion + UsernameLength_Response;
        /// <summary>
        /// Response域位置
        /// </summary>
        public readonly static int ResponsePostion = PasswordLength_ReasonPostion + PasswordLength_Reason;
        /// <summary>
        /// Reason域位置
        /// </summary>
        public readonly static int ReasonPostion = ResponsePostion + Response;
        /// <summary>
        /// Result1域位置
        /// </summary>
        public readonly static int Result1Postion = ReasonPostion + Reason;
        /// <summary>
        /// DestinationAddress域位置
        /// </summary>
        public readonly static int DestinationAddressPostion = Result1Postion + Result1;
        /// <summary>
        /// DestinationPort域位置
        /// </summary>
        public readonly static int DestinationPortPostion = DestinationAddressPostion + DestinationAddress;
        /// <summary>
        /// Line域位置
        /// </summary>
        public readonly static int LinePostion = DestinationPortPostion + DestinationPort;
        /// <summary>
        /// Result2域位置
        /// </summary>
        public readonly static int Result2Postion = LinePostion + Line;
        /// <summary>
        /// Result3域位置
        /// </summary>
        public readonly static int Result3Postion = Result2Postion + Result2;
        /// <summary>
        /// 数据内容域位置
        /// </summary>
        public readonly static int PayloadPostion = Result3Postion + Result3;
        /// <summary>
        /// 首部长度=PayloadPostion
        /// </summary>
        public readonly static int PacketHeadLength = Result3Postion + Result3;
    }

    /// <summary>
    /// Keeps the caller's array by reference, so later changes to it show up in every property.
    /// Nothing is parsed up front.
    /// </summary>
    public class TacacsPacket
    {
        public byte[] rawData { get; set; }

        public TacacsPacket(byte[] data)
        {
            rawData = data;
        }

        /// <summary>
        /// The fixed 26 from TacacsFields, not a value read from the packet.
        /// </summary>
        public Int32 PacketHeadLength {
            get
            {
                return TacacsFields.PacketHeadLength;
            }
        }
        public byte Version
        {
            get { return this.rawData[TacacsFields.VersionPostion]; }
        }
        /// <summary>
        /// Byte 1 is cast to TacacsType. Values outside the enum pass through unchanged as numbers.
        /// </summary>
        public TacacsType TacacsType
        {
            get
            {
                return (TacacsType)this.rawData[TacacsFields.TacacsTypePostion];
            }
        }
        /// <summary>
        /// Bytes 2 and 3 are combined by ByteToEntity.H2NUShort.
        /// </summary>
        public UInt16 Nonce
        {
            get
            {
                return ByteToEntity.H2NUShort(ByteToEntity.GetBytes(rawData, TacacsFields.NoncePostion, TacacsFields.Nonce));
            }
        }
        /// <summary>
        /// Byte 4 is returned as a plain byte, separate from Response at byte 6.
        /// </summary>
        public byte UsernameLength_Response
        {
            get { return this.rawData[TacacsFields.UsernameLength_ResponsePostion]; }
        }
        /// <summary>
        /// Byte 5 is returned as a plain byte, separate from Reason at byte 7.
        /// </summary>
        public byte PasswordLength_Reason
        {
            get { return this.rawData[TacacsFields.PasswordLength_ReasonPostion]; }
        }
        /// <summary>
        /// Byte 6 is cast to TacacsResponseType without a range check.
        /// </summary>
        public TacacsResponseType Response
        {
            get { return (TacacsResponseType)this.rawData[TacacsFields.ResponsePostion]; }
        }
        /// <summary>
        /// Byte 7 is cast to TacacsReasonType without a range check.
        /// </summary>
        public TacacsReasonType Reason
        {
            get { return (TacacsReasonType)this.rawData[TacacsFields.ReasonPostion]; }
        }
        /// <summary>
        /// Copies bytes 8 to 11. A new array is built on each read, so changing it does not affect
        /// rawData.
        /// </summary>
        public byte[] Result1
        {
            get { return this.rawData.Skip(TacacsFields.Result1Postion).Take(TacacsFields.Result1).ToArray(); }
        }
        /// <summary>
        /// IPAddress.Parse reads the text that ByteToEntity.getIP builds from offset 12, the start
        /// of the 4-byte address slot. A new IPAddress is created on each read, and Parse throws
        /// FormatException if the text is not an address.
        /// </summary>
        public IPAddress DestinationAddress
        {
            get { return IPAddress.Parse(ByteToEntity.getIP(rawData, TacacsFields.DestinationAddressPostion)); }
        }
        /// <summary>
        /// Bytes 16 and 17, decoded through ByteToEntity.H2NUShort the same way as Nonce and Line.
        /// </summary>
        public UInt16 DestinationPort
        {
            get
            {
                return ByteToEntity.H2NUShort(ByteToEntity.GetBytes(rawData, TacacsFields.DestinationPortPostion, TacacsFields.DestinationPort));
            }
        }
        /// <summary>
        /// Bytes 18 and 19.
        /// </summary>
        public UInt16 Line
        {
            get
            {
                return ByteToEntity.H2NUShort(ByteToEntity.GetBytes(rawData, TacacsFields.LinePostion, TacacsFields.Line));
            }
        }
        /// <summary>
        /// Bytes 20 to 23, returned as a fresh copy.
        /// </summary>
        public byte[] Result2
        {
            get { return this.rawData.Skip(TacacsFields.Result2Postion).Take(TacacsFields.Result2).ToArray(); }
        }
        /// <summary>
        /// Bytes 24 and 25, the last field before the payload.
        /// </summary>
        public byte[] Result3
        {
            get { return this.rawData.Skip(TacacsFields.Result3Postion).Take(TacacsFields.Result3).ToArray(); }
        }
        /// <summary>
        /// Everything from offset 26. A buffer of 26 bytes or fewer gives an empty array.
        /// </summary>
        public byte[] PayloadData
        {
            get
            {
                return this.rawData.Skip(TacacsFields.PayloadPostion).ToArray();
            }
        }
    }
}
