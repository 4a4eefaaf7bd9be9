/*
 * Decodes ARP-style packets whose address fields have variable width. RawArpFields fixes the first
 * eight bytes: hardware type at 0, protocol type at 2, the two length bytes at 4 and 5, and the
 * opcode at 6. RawArpPacket reads the two length bytes from the data and uses them to place the
 * four address fields and the payload at run time. As a result, the class's offsets can differ
 * from the struct's fixed 4-byte address widths. Every property re-reads rawData on access.
 */
using System.Linq;
using NetAnalyzer.Utils.PacketUtils;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// ARP协议结构定义
    /// </summary>
    public struct RawArpFields
    {
        public static readonly int HardwareType = 2;
        public static readonly int ProtocolType = 2;
        public static readonly int HardwareAddressLength = 1;
        public static readonly int ProtocolAddressLength = 1;
        public static readonly int Opcode = 2;
        /// <summary>
        /// These 4-byte widths only feed the struct's own later positions and its constant header
        /// length of 24; the class sizes addresses from the length bytes instead.
        /// </summary>
        public static readonly int SourceHardwareAddress = 4;
        public static readonly int SourceProtocolAddress = 4;
        public static readonly int DestinationHardwareAddress = 4;
        public static readonly int DestinationProtocolAddress = 4;

        public static readonly int HardwareTypePostion = 0;
        public static readonly int ProtocolTypePostion = HardwareTypePostion + HardwareType;
        public static readonly int HardwareAddressLengthPostion = ProtocolTypePostion + ProtocolType;
        public static readonly int ProtocolAddressLengthPostion = HardwareAddressLengthPostion + HardwareAddressLength;
        public static readonly int OpcodePostion = ProtocolAddressLengthPostion + ProtocolAddressLength;
        /// <summary>
        /// The source hardware address starts at offset 8; this is the last fixed offset the class
        /// relies on.
        /// </summary>
        public static readonly int SourceHardwareAddressPostion = OpcodePostion + Opcode;
        public static readonly int SourceProtocolAddressPostion = SourceHardwareAddressPostion + SourceHardwareAddress;
        public static readonly int DestinationHardwareAddressPostion = SourceProtocolAddressPostion + SourceProtocolAddress;
        public static readonly int DestinationProtocolAddressPostion = DestinationHardwareAddressPostion + DestinationHardwareAddress;
        /// <summary>
        /// Evaluates to 24, which matches the class's computed length only when both address
        /// lengths are 4.
        /// </summary>
        public static readonly int PacketHeadLength = DestinationProtocolAddressPostion + DestinationProtocolAddress;
        public static readonly int PayloadPostion = DestinationProtocolAddressPostion + DestinationProtocolAddress;
    }

    /// <summary>
    /// ARP协议
    /// </summary>
    public class RawArpPacket
    {
        public byte[] rawData { get; set; }
        public RawArpPacket(byte[] data)
        {
            // No length check is done; reading either length byte needs at least 6 bytes of data,
            // or IndexOutOfRangeException is thrown.
            rawData = data;
        }

        /// <summary>
        /// Computed from HardwareAddressLength and ProtocolAddressLength, so it follows the
        /// real header length.
        /// </summary>
        public int PacketHeadLength { get { return RawArpFields.SourceHardwareAddressPostion + 2 * HardwareAddressLength + 2 * ProtocolAddressLength; } }
        /// <summary>
        /// The decoded 16-bit value is cast to byte before the enum, so only its low 8 bits reach
        /// HardLayers.
        /// </summary>
        public ZalnetecProtocol.HardLayers HardwareType { get { return (ZalnetecProtocol.HardLayers)(byte)rawData.Skip(RawArpFields.HardwareTypePostion).Take(RawArpFields.HardwareType).ToArray().ReverseByteToUInt16(); } }
        public ZalnetecProtocol.EthernetProtocolType ProtocolType { get { return (ZalnetecProtocol.EthernetProtocolType)rawData.Skip(RawArpFields.ProtocolTypePostion).Take(RawArpFields.ProtocolType).ToArray().ReverseByteToUInt16(); } }
        public byte HardwareAddressLength { get { return rawData[RawArpFields.HardwareAddressLengthPostion]; } }
        public byte ProtocolAddressLength { get { return rawData[RawArpFields.ProtocolAddressLengthPostion]; } }
        public ZalnetecProtocol.RawARPOperation Opcode { get { return (ZalnetecProtocol.RawARPOperation)rawData.Skip(RawArpFields.OpcodePostion).Take(RawArpFields.Opcode).ToArray().ReverseByteToUInt16(); } }
        /// <summary>
        /// Addresses are laid out back to back from offset 8; with hardware length 6 and protocol
        /// length 4, the source hardware address covers bytes 8-13.
        /// </summary>
        public byte[] SourceHardwareAddress { get { return rawData.Skip(RawArpFields.SourceHardwareAddressPostion).Take(HardwareAddressLength).ToArray(); } }
        /// <summary>
        /// Continuing that example, the source protocol address covers bytes 14-17.
        /// </summary>
        public byte[] SourceProtocolAddress { get { return rawData.Skip(RawArpFields.SourceHardwareAddressPostion + HardwareAddressLength).Take(ProtocolAddressLength).ToArray(); } }
        public byte[] DestinationHardwareAddress { get { return rawData.Skip(RawArpFields.SourceHardwareAddressPostion + HardwareAddressLength + ProtocolAddressLength).Take(HardwareAddressLength).ToArray(); } }
        /// <summary>
        /// Continuing the example, the target hardware address covers bytes 18-23 and the target
        /// protocol address covers bytes 24-27. On a short array Take returns fewer bytes instead
        /// of throwing.
        /// </summary>
        public byte[] DestinationProtocolAddress { get { return rawData.Skip(RawArpFields.SourceHardwareAddressPostion + 2 * HardwareAddressLength + ProtocolAddressLength).Take(ProtocolAddressLength).ToArray(); } }
        /// <summary>
        /// Uses the computed header length, so in the example above the payload starts at byte 28.
        /// </summary>
        public byte[] PayloadData { get { return rawData.Skip(PacketHeadLength).ToArray(); } }
    }
}
