using System.Linq;

namespace NetAnalyzer.ZalnetecProtocol.CCP
{
    /// <summary>
    /// The protocol field of the protocol
    /// </summary>
    public struct CcpConfigureFields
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
        /// Offsets are derived from the field widths in declaration order, so widening a field
        /// shifts every later position: with widths 1 and 1, option is at 0, length at 1 and
        /// payload at 2.
        /// </summary>
        static CcpConfigureFields()
        {
            Option = 1;
            Length = 1;

            OptionPostion = 0;
            LengthPostion = OptionPostion + Option;
            PayloadPostion = LengthPostion + Length;
        }
    }

    /// <summary>
    /// Analysis and use of CCP configuration packets
    /// </summary>
    public class CcpConfigurePacket
    {
        /// <summary>
        /// Holds the bytes passed in as they stand; every property reads from this array on each
        /// call, so replacing it changes all later results.
        /// </summary>
        public byte[] rawData { get; set; }
 
        /// <summary>
        /// Constructor, the incoming data is parsed as a CCP configuration message
        /// </summary>
        /// <param name="data">Layer 1 packet incoming layer data</param>
        public CcpConfigurePacket(byte[] data)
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
                // Returns the length of the whole array, payload included, not a fixed header
                // size.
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
                // The raw byte is cast without a range check, so a value outside the enum still
                // comes back as an OptionType.
                return (OptionType)rawData[CcpConfigureFields.OptionPostion];
            }
        }

        /// <summary>
        /// Configuration option length
        /// </summary>
        public byte Length
        {
            get
            {
                return rawData[CcpConfigureFields.LengthPostion];
            }
        }
        
        /// <summary>
        /// Payload data
        /// </summary>
        public byte[] PayloadData
        {
            get
            {
                // Everything from offset 2 onward; an array of two bytes or fewer yields an empty
                // array rather than an error.
                return rawData.Skip(CcpConfigureFields.PayloadPostion).ToArray();
            }
        }
    }
}
