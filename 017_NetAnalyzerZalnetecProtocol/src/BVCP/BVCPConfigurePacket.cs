using System.Linq;

namespace NetAnalyzer.ZalnetecProtocol.BVCP
{
    /// <summary>
    /// The protocol field of the packet
    /// </summary>
    public struct BVCPConfigureFields
    {
        /// <summary>
        /// Configuration options
        /// </summary>
        static public readonly int Option;

        /// <summary>
        /// Configuration option length
        /// </summary>
        static public readonly int Length;

        /// <summary>
        /// Byte offset of the option type, the first byte of the option.
        /// </summary>
        static public readonly int OptionPostion;
        static public readonly int LengthPostion;
        /// <summary>
        /// The starting position of the payload.
        /// </summary>
        static public readonly int PayloadPostion;
     
        /// <summary>
        /// Each offset is the previous offset plus the previous field width, so the order of these
        /// assignments matters: with widths 1 and 1, length lands at 1 and payload at 2.
        /// </summary>
        static BVCPConfigureFields()
        {
            Option = 1;
            Length = 1;

            OptionPostion = 0;
            LengthPostion = OptionPostion + Option;
            PayloadPostion = LengthPostion + Length;
        }
    
    }

    /// <summary>
    /// Analysis and use of BVCP configuration packets
    /// </summary>
    public class BVCPConfigurePacket
    {
        /// <summary>
        /// Keeps the caller's array; the properties below index into it directly on every read.
        /// </summary>
        public byte[] rawData { get; set; }

        /// <summary>
        /// Constructor for incoming data to be parsed as a BVCP configuration message
        /// </summary>
        /// <param name="data">Layer 1 packet incoming layer data</param>
        public BVCPConfigurePacket(byte[] data)
        {
            rawData = data;
        }
        
        /// <summary>
        /// Packet header length
        /// </summary>
        public int PacketHeadLength
        {
            get
            {
                // Counts every byte of the data, payload included.
                return rawData.Length;
            }
        }

        /// <summary>
        /// value Configuration options
        /// </summary>
        public OptionType Option
        {
            get
            {
                // Any byte value is cast to OptionType, including values the enum does not name.
                return (OptionType)rawData[BVCPConfigureFields.OptionPostion];
            }
        }

        /// <summary>
        /// Configuration option length
        /// </summary>
        public byte Length
        {
            get
            {
                return rawData[BVCPConfigureFields.LengthPostion];
            }
        }

        /// <summary>
        /// Payload data
        /// </summary>
        public byte[] PayloadData
        {
            get
            {
                // Skip past the option and length bytes; short data gives an empty array instead
                // of throwing.
                return rawData.Skip(BVCPConfigureFields.PayloadPostion).ToArray();
            }
        }
    }
}
