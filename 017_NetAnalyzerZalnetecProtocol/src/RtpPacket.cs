/*
 * Decodes an RTP header from rawData on demand; the constructor does no parsing. Bytes 0 and 1 are
 * read whole and then split into bit fields by the Version, P, X, CC, M and PayloadType
 * properties. The sequence number, timestamp and SSRC come from fixed offsets in RtpFields, while
 * CSRC and PayloadData use CC to size the variable-length list.
 */
using System;
using System.Linq;
using System.Text;
using NetAnalyzer.Unitls;


namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// RTP包
    /// </summary>
    public class RtpPacket
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data"></param>
        public RtpPacket(byte[] data)
        {
            this.rawData = data;
        }

        /// <summary>
        /// 数据报文
        /// </summary>
        public byte[] rawData { get; set; }

        /// <summary>
        /// 返回数据报的长度
        /// </summary>
        public int PacketHeadLength
        {
            // Length of the whole array, payload included.
            get { return this.rawData.Length; }
        }


        /// <summary>
        /// 填充、扩展、和CSRC计数器
        /// </summary>
        public byte VerPXCC
        {
            get
            {
                // Throws IndexOutOfRangeException on an empty array, and so does every property
                // built on this one.
                byte filedValue = this.rawData[(int)RtpFields.VerPXCCPostion];
                return filedValue;
            }

        }

        /// <summary>
        /// 版本号
        /// </summary>
        public byte Version
        {
            get
            {
                // Takes the top two bits, so 0x80 gives 2.
                byte version = (byte)(this.VerPXCC >>6);
                return version;
            }

        }

        /// <summary>
        /// 填充
        /// </summary>
        public byte P
        {
            get
            {
                // Bit 5 through mask 0x20; for example, a first byte of 0x92 (1001 0010) gives P
                // 0, X 1, CC 2 and version 2.
                byte P = (byte)((this.VerPXCC & 0x20)>>5);
                return P;
            }

        }
        
        /// <summary>
        /// 扩展
        /// </summary>
        public byte X
        {
            get
            {
                byte X = (byte)((this.VerPXCC & 0x10)>>4);
                return X;
            }

        }


        /// <summary>
        /// 和CSRC计数器
        /// </summary>
        public byte CC
        {
            get
            {
                // The low four bits give a count from 0 to 15, and this count sets the CSRC and
                // PayloadData lengths.
                byte CC = (byte)(this.VerPXCC & 0xf);
                return CC;
            }

        }

        /// <summary>
        /// 序列号标记和有效负载
        /// </summary>
        public byte MarkPayloadType
        {
            get
            {
                byte fieldValue = this.rawData[(int)RtpFields.MarkPayloadTypePostion];
                return fieldValue;
            }

        }

        /// <summary>
        /// 序列号标记
        /// </summary>
        public byte M
        {
            get
            {
                // High bit of byte 1; the low seven bits form PayloadType, so 0xE0 gives M 1 and
                // type 96.
                byte M = (byte)(this.MarkPayloadType>>7);
                return M;
            }

        }

        /// <summary>
        /// 返回数据的类型
        /// </summary>
        public RtpPayloadType PayloadType
        {
            get
            {
                // Values with no matching RtpPayloadType member still cast without error.
                RtpPayloadType fieldValue = (RtpPayloadType)(byte)(this.MarkPayloadType &0x7f);
                return fieldValue;
            }

        }

        /// <summary>
        /// 序列号
        /// </summary>
        public ushort SequenceNumber
        {
            get 
            {
                byte[] data = DataTransform.GetBytes(this.rawData, (int)RtpFields.SequenceNumberPostion, (int)RtpFields.SequenceNumber);
                ushort value = DataTransform.ToUInt16(data);
                return value;
            }

        }

        /// <summary>
        /// 时间戳
        /// </summary>
        public uint Timestamp
        {
            get
            {
                byte[] data = DataTransform.GetBytes(this.rawData, (int)RtpFields.TimestampPostion, (int)RtpFields.Timestamp);
                // The signed result is cast to uint; under the default unchecked context a
                // negative int keeps its 32 bits and reads as a value of 2^31 or more.
                uint value = (uint)DataTransform.ToInt32(data);
                return value;
            }
        }
        /// <summary>
        /// 同步信源标识符
        /// </summary>
        public Byte[] SSRC
        {
            // Skip and Take return fewer than 4 bytes, without throwing, when rawData ends early.
            get { return this.rawData.Skip((int)RtpFields.SSRCPostion).Take((int)RtpFields.SSRC).ToArray(); }

        }
        /// <summary>
        /// 特约信源列表
        /// </summary>
        public Byte[] CSRC
        {
            // CC × 4 bytes from offset 12.
            get { return this.rawData.Skip((int)RtpFields.CSRCPostion).Take(CC * RtpFields.CSRC).ToArray(); }

        }

        /// <summary>
        /// UDP报文的Payload
        /// </summary>
        public byte[] PayloadData
        {
            // After the 12-byte header and its CC CSRC entries; X and P are not looked at.
            get { return this.rawData.Skip((int)RtpFields.CSRCPostion + CC * RtpFields.CSRC).ToArray(); }
        }
    }
}
