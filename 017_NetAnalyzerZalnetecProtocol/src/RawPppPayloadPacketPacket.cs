/*
 * Exposes the fields of a payload carried over Raw/PPP by reading rawData at offsets defined in
 * RawPppPayloadPacketFields. Nothing is parsed in the constructor, so each property reads the
 * current array when it is called.
 */
using System.Linq;
using System.Text;
using NetAnalyzer.Unitls;


namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// 该类专门用于解析Raw/PPP上的负载的数据
    /// </summary>
    public class RawPppPayloadPacketPacket
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data"></param>
        public RawPppPayloadPacketPacket(byte[] data)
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
            // Counts the whole array, not only a header.
            get { return this.rawData.Length; }
        }


        /// <summary>
        /// 返回报文的类型
        /// </summary>
        public byte Code
        {
            get
            {
                // Throws IndexOutOfRangeException if rawData is shorter than the code offset plus
                // one.
                byte code= this.rawData[(int)RawPppPayloadPacketFields.CodePostion];
               
                   
                return code;
            }

        }

        /// <summary>
        /// 返回报文的标识符
        /// </summary>
        public byte Identifier
        {
            get { return this.rawData[(int)RawPppPayloadPacketFields.IdentifierPostion]; }

        }
        /// <summary>
        /// 返回报文的长度
        /// </summary>
        public ushort Length
        {
            get
            {
                // PayloadData does not use this value; it runs to the end of the array whatever
                // the field says.
                byte[] data = DataTransform.GetBytes(this.rawData, (int)RawPppPayloadPacketFields.LengthPostion, (int)RawPppPayloadPacketFields.Length);
                ushort value = DataTransform.ToUInt16(data);
                return value;
            }

        }

        /// <summary>
        /// 报文的Payload
        /// </summary>
        public byte[] PayloadData
        {
            // LINQ Skip returns an empty array, not an exception, when rawData ends before the
            // payload offset.
            get { return this.rawData.Skip((int)RawPppPayloadPacketFields.PayloadPostion).ToArray(); }
        }
    }
}
