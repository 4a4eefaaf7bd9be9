/*
 * Reads an LLC/SNAP header from a byte buffer. SNAPFields builds each field's offset by adding the
 * sizes of the fields before it. SNAPPacket reads each field from rawData at those offsets only
 * when a property is read, so nothing is parsed in the constructor.
 */
using System;
using System.Linq;
using System.Text;
using NetAnalyzer.ZalnetecProtocol;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// The offsets work out as DSAP 0, SSAP 1, Control 2, OrgCode 3 to 5 and EtherType 6 to 7, with
    /// the payload starting at 8.
    /// </summary>
    public struct SNAPFields
    {
        /// <summary>
        /// DSAP域占1个字节
        /// </summary>
        public readonly static int DSAP = 1;
        /// <summary>
        /// SSAP域也占1个字节
        /// </summary>
        public readonly static int SSAP = 1;
        /// <summary>
        /// Control域占1个字节
        /// </summary>
        public readonly static int Control = 1;
        /// <summary>
        /// OrgCode域占3个字节
        /// </summary>
        public readonly static int OrgCode = 3;
        /// <summary>
        /// EtherType域占2个字节
        /// </summary>
        public readonly static int EtherType = 2;

        /// <summary>
        /// DSAP域位置0
        /// </summary>
        public readonly static int DSAPPostion = 0;
        /// <summary>
        /// SSAP域位置
        /// </summary>
        public readonly static int SSAPPostion = DSAPPostion + DSAP;
        /// <summary>
        /// Control域位置
        /// </summary>
        public readonly static int ControlPostion = SSAPPostion + SSAP;
        /// <summary>
        /// OrgCode域位置
        /// </summary>
        public readonly static int OrgCodePostion = ControlPostion + Control;
        /// <summary>
        /// EtherType域位置
        /// </summary>
        public readonly static int EtherTypePostion = OrgCodePostion + OrgCode;
        /// <summary>
        /// 数据内容域位置
        /// </summary>
        public readonly static int PayloadPostion = EtherTypePostion + EtherType;
        /// <summary>
        /// 首部长度=PayloadPostion
        /// </summary>
        public readonly static int PacketHeadLength = EtherTypePostion + EtherType;
    }

    /// <summary>
    /// Keeps the caller's array by reference. Indexed properties throw IndexOutOfRangeException on
    /// a buffer that is too short.
    /// </summary>
    public class SNAPPacket
    {
        public byte[] rawData { get; set; }

        public SNAPPacket(byte[] data)
        {
            rawData = data;
        }

        /// <summary>
        /// Always the fixed 8 from SNAPFields, whatever the buffer holds.
        /// </summary>
        public Int32 PacketHeadLength {
            get
            {
                return SNAPFields.PacketHeadLength;
            }
        }
        /// <summary>
        /// The raw byte is cast to LlcSapType even when it matches no named value.
        /// </summary>
        public LlcSapType DSAP
        {
            get { return (LlcSapType)this.rawData[SNAPFields.DSAPPostion]; }
        }
        public LlcSapType SSAP
        {
            get { return (LlcSapType)this.rawData[SNAPFields.SSAPPostion]; }
        }
        public byte Control
        {
            get { return this.rawData[SNAPFields.ControlPostion]; }
        }
        /// <summary>
        /// Builds a fresh 3-byte copy on each read. Take returns fewer bytes instead of throwing if
        /// the buffer ends early.
        /// </summary>
        public byte[] OrgCode
        {
            get { return this.rawData.Skip(SNAPFields.OrgCodePostion).Take(SNAPFields.OrgCode).ToArray(); }
        }
        /// <summary>
        /// Bytes 6 and 7 go through ByteToEntity.H2NUShort. The result is cast to
        /// EthernetProtocolType without checking that it is a defined value.
        /// </summary>
        public EthernetProtocolType EtherType
        {
            get
            {
                return (EthernetProtocolType)ByteToEntity.H2NUShort(ByteToEntity.GetBytes(rawData, SNAPFields.EtherTypePostion, SNAPFields.EtherType));
            }
        }
        /// <summary>
        /// Everything from offset 8. A buffer of 8 bytes or fewer gives an empty array.
        /// </summary>
        public byte[] PayloadData
        {
            get
            {
                return this.rawData.Skip(SNAPFields.PayloadPostion).ToArray();
            }
        }

    }
}
