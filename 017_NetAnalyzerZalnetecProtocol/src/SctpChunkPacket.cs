using System;
using System.Linq;
using System.Text;
using NetAnalyzer.Unitls;


namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Sctp Chunk 每个SCTP DATA报文就是一个Chunk
    /// </summary>
    public class SctpChunkPacket
    {
        /// <summary>
        /// 构造函数 兼传入的报文
        /// </summary>
        /// <param name="data"></param>
        public SctpChunkPacket(byte[] data)
        {
            this.rawData = data;
        }
        /// <summary>
        /// 原始数据
        /// </summary>
        public byte[] rawData { get; set; }
        /// <summary>
        /// Sctp Header的长度,头部包括
        /// chunk type, chunk flag, chunk length three part
        /// </summary>
        public int PacketHeadLength
        {
            get
            {
                // A constant 4, unlike the other packet classes, which return the buffer length.
                return SctpChunkFields.PacketHeadLength;
            }
        }
        /// <summary>
        /// Chunk类型
        /// </summary>
        public SctpChunkType ChunkType
        {
            get
            {
                // Any byte value is cast, including values with no named SctpChunkType member.
                SctpChunkType type = (SctpChunkType)this.rawData[SctpChunkFields.ChunkTypePostion];
                return type;
            }
        }

        /// <summary>
        /// Chunk flag
        /// </summary>
        public Byte ChunkFlags
        {
            get
            {
                Byte chunkflag = this.rawData[SctpChunkFields.ChunkFlagsPostion];
                return chunkflag;
            }
        }

        /// <summary>
        /// Chunk length
        /// </summary>
        public ushort ChunkLength
        {
            get
            {
                byte[] data = DataTransform.GetBytes(this.rawData, (int)SctpChunkFields.ChunkLengthPostion, (int)SctpChunkFields.ChunkLength);
                ushort value = DataTransform.ToUInt16(data);
                return value;
            }
        }
        
        /// <summary>
        /// 返回Sctp Chunk Payload数据，返回Sctp的应用层数据
        /// </summary>
        public byte[] PayloadData
        {
            get
            {
                // ChunkLength counts the 4 header bytes, so a length of 20 takes 16 payload bytes;
                // a length under 4 makes Take get a negative count and return an empty array.
                byte[] payload = this.rawData.Skip((int)SctpChunkFields.PayloadPostion).Take(ChunkLength - 4).ToArray();
                return payload;
            }
        }


    }
}
