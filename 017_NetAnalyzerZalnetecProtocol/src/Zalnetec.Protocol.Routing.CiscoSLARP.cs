/*
 * Decodes a SLARP message from a byte array at fixed offsets set in CiscoSLARPFields: a four-byte
 * type at 0, two four-byte words at 4 and 8, and payload from 12. Each word can be read two ways,
 * as an IPv4 address or as a sequence number taken from the same bytes, and the caller chooses
 * which reading to use.
 */
using System.Linq;
using NetAnalyzer.Unitls;
using System.Net;

namespace NetAnalyzer.ZalnetecProtocol
{
    public struct CiscoSLARPFields
    {
        public static readonly int PacketType = 4;
        public static readonly int Address = 4;
        public static readonly int Mask = 4;
        public static readonly int PacketTypePostion = 0;
        public static readonly int AddressPostion = PacketTypePostion + PacketType;
        public static readonly int MaskPostion = AddressPostion + Address;
        public static readonly int PacketHeadLength = MaskPostion + Mask;
        /// <summary>
        /// Equal to PacketHeadLength, because the payload starts right after the 12-byte header.
        /// </summary>
        public static readonly int PayloadPostion = MaskPostion + Mask;
    }
    public class CiscoSLARPPacket
    {

        public byte[] rawData { get; set; }
        public CiscoSLARPPacket(byte[] data)
        {
            this.rawData = data;
        }
        public int PacketHeadLength
        {
            get
            {
                return CiscoSLARPFields.PacketHeadLength;
            }
        }
        public CiscoSlarpOpCode PacketType
        {
            get
            {
                return (CiscoSlarpOpCode)rawData.Skip(CiscoSLARPFields.PacketTypePostion, CiscoSLARPFields.PacketType).ToInt32();
            }
        }
        public IPAddress Address
        {
            get
            {
                // The string that BytesToIP builds from offset 4 is passed to IPAddress.Parse,
                // which throws FormatException if the string is not a valid address.
                return IPAddress.Parse(rawData.BytesToIP(CiscoSLARPFields.AddressPostion));
            }
        }
        public int OutgoingSequenceNumber
        {
            get
            {
                // Reads the same four bytes as Address, as an integer.
                return rawData.Skip(CiscoSLARPFields.AddressPostion, CiscoSLARPFields.Address).ToInt32();
            }
        }
        public IPAddress Mask
        {
            get
            {
                return IPAddress.Parse(rawData.BytesToIP(CiscoSLARPFields.MaskPostion));
            }
        }
        public int ReturnedSequenceNumber
        {
            get
            {
                // Reads the same four bytes as Mask, as an integer.
                return rawData.Skip(CiscoSLARPFields.MaskPostion, CiscoSLARPFields.Mask).ToInt32();
            }
        }
        public byte[] PayloadData
        {
            get
            {
                return this.rawData.Skip(CiscoSLARPFields.PayloadPostion).ToArray();
            }
        }
    }
}
