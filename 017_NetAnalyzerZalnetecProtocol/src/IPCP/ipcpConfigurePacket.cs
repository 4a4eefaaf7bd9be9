/*
 * Wraps one IPCP configuration option held in rawData and reads its fields on demand at the
 * IpcpConfigureFields offsets. These are the type byte, the length byte, and the bytes after them
 * as payload. Every getter reads rawData afresh, so replacing rawData changes every result.
 */
using System.Linq;


namespace NetAnalyzer.ZalnetecProtocol.IPCP
{
    public class IpcpConfigurePacket
    {
        public byte[] rawData { get; set; }

        public IpcpConfigurePacket(byte[] data)
        {
            rawData = data;
        }

        /// <summary>
        /// The length of the whole array, not the option's length byte.
        /// </summary>
        public int PacketHeadLength
        {
            get
            {
                return rawData.Length;
            }
        }

        public OptionType Option
        {
            get
            {
                return (OptionType)rawData[IpcpConfigureFields.OptionPostion];
            }
        }

        public byte Length
        {
            get
            {
                return rawData[IpcpConfigureFields.LengthPostion];
            }
        }

        public byte[] PayloadData
        {
            get
            {
                return rawData.Skip(IpcpConfigureFields.PayloadPostion).ToArray();
            }
        }
    }
}
