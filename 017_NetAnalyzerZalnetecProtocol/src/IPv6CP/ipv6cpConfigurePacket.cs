/*
 * Wraps one IPv6CP configuration option held in rawData and decodes its fields at the positions
 * given by Ipv6cpConfigureFields: the option type, the length byte, and the payload bytes. No
 * field is cached; each getter indexes rawData when called.
 */
using System.Linq;
using NetAnalyzer.ZalnetecProtocol;

namespace NetAnalyzer.ZalnetecProtocol.IPv6CP
{
    public class Ipv6cpConfigurePacket
    {
        public byte[] rawData { get; set; }


        public Ipv6cpConfigurePacket(byte[] data)
        {
            rawData = data;
        }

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
                return (OptionType)rawData[Ipv6cpConfigureFields.OptionPostion];
            }
        }

        public byte Length
        {
            get
            {
                return rawData[Ipv6cpConfigureFields.LengthPostion];
            }
        }

        /// <summary>
        /// Each call copies into a new array everything from PayloadPostion to the end of rawData,
        /// without consulting the Length byte.
        /// </summary>
        public byte[] PayloadData
        {
            get
            {
                return rawData.Skip(Ipv6cpConfigureFields.PayloadPostion).ToArray();
            }
        }
    }
}
