/*
 * Reads OSPFv3 LSA headers of 20 bytes each out of raw bytes. The fields struct fixes the widths
 * and chains them into offsets. Each property of the packet class decodes one field from rawData
 * when read. CreatOspfv3LSA cuts a byte run into consecutive 20-byte pieces and wraps each one,
 * and DB_DescriptionPacket.GetLS_AckList builds its list this way.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
namespace NetAnalyzer.ZalnetecProtocol.OSPFv3
{
    public struct LS_AcknowledgePacketFields
    {
        public static readonly int LsAge;
        public static readonly int LsType;
        public static readonly int LinkStataID;
        public static readonly int AdvertisingRouter;
        public static readonly int LSSequenceNumber;
        public static readonly int LSChecksum;
        public static readonly int Length;

        public static readonly int LsAgePostion;
        public static readonly int LsTypePostion;
        public static readonly int LinkStataIDPostion;
        public static readonly int AdvertisingRouterPostion;
        public static readonly int LSSequenceNumberPostion;
        public static readonly int LSChecksumPostion;
        public static readonly int LengthPostion;
        public static readonly int PacketHeadLength;
        /// <summary>
        /// The offsets come out as LsAge 0, LsType 2, LinkStataID 4, AdvertisingRouter 8,
        /// LSSequenceNumber 12, LSChecksum 16 and Length 18. PacketHeadLength 20 is the end of
        /// Length, and it also serves as the record stride in CreatOspfv3LSA.
        /// </summary>
        static LS_AcknowledgePacketFields()
        {
            LsAge = 2;
            LsType = 2;
            LinkStataID = 4;
            AdvertisingRouter = 4;
            LSSequenceNumber = 4;
            LSChecksum = 2;
            Length = 2;

            // The widths above must already be set, because an unassigned static still reads 0
            // here.
            LsAgePostion = 0;
            LsTypePostion = LsAgePostion + LsAge;
            LinkStataIDPostion = LsTypePostion + LsType;
            AdvertisingRouterPostion = LinkStataIDPostion + LinkStataID;
            LSSequenceNumberPostion = AdvertisingRouterPostion + AdvertisingRouter;
            LSChecksumPostion = LSSequenceNumberPostion + LSSequenceNumber;
            LengthPostion = LSChecksumPostion + LSChecksum;
            PacketHeadLength = LengthPostion + Length;
        }
    } 

    public class LS_AcknowledgePacketPacket
    {
        public byte[] rawData { get; set; }
        public LS_AcknowledgePacketPacket(byte[] data)
        {
            rawData = data;
        }

        /// <summary>
        /// Always 20, whatever rawData holds. The Length property below is the value the bytes
        /// themselves carry.
        /// </summary>
        public int PacketHeadLength
        {
            get
            {
                return LS_AcknowledgePacketFields.PacketHeadLength;
            }
        }
        public ushort LsAge
        {
            get
            {
                return (ushort)rawData.Sub(LS_AcknowledgePacketFields.LsAgePostion, LS_AcknowledgePacketFields.LsAge).ToIntu16();
            }
        }
        public Ospfv3LsType LsType
        {
            get
            {
                // The two-byte type is cast straight to Ospfv3LsType. A number with no named
                // member still casts and keeps its numeric value.
                return (Ospfv3LsType)rawData.Sub(LS_AcknowledgePacketFields.LsTypePostion, LS_AcknowledgePacketFields.LsType).ToIntu16();
            }
        }
        public IPAddress LinkStataID
        {
            get
            {
                // The four bytes at offset 4 are formatted to a string and parsed back as an
                // address. AdvertisingRouter does the same at offset 8.
                return IPAddress.Parse(rawData.FormatToIpv4(LS_AcknowledgePacketFields.LinkStataIDPostion));
            }
        }
        public IPAddress AdvertisingRouter
        {
            get
            {
                return IPAddress.Parse(rawData.FormatToIpv4(LS_AcknowledgePacketFields.AdvertisingRouterPostion));
            }
        }
        public int LSSequenceNumber
        {
            get
            {
                // Reads the four bytes at offset 12.
                return rawData.Sub(LS_AcknowledgePacketFields.LSSequenceNumberPostion, LS_AcknowledgePacketFields.LSSequenceNumber).ToInt();
            }
        }
        public ushort LSChecksum
        {
            get
            {
                return (ushort)rawData.Sub(LS_AcknowledgePacketFields.LSChecksumPostion, LS_AcknowledgePacketFields.LSChecksum).ToIntu16();
            }
        }
        public ushort Length
        {
            get
            {
                return (ushort)rawData.Sub(LS_AcknowledgePacketFields.LengthPostion, LS_AcknowledgePacketFields.Length).ToIntu16();
            }
        }

        public static List<LS_AcknowledgePacketPacket> CreatOspfv3LSA(byte[] data)
        {
            List<LS_AcknowledgePacketPacket> output = new List<LS_AcknowledgePacketPacket>();
            // Steps from offset 0 by the fixed 20-byte stride, and empty input gives an empty
            // list. A length that is not a multiple of 20 leaves a short last record. For example,
            // 45 bytes give records at 0, 20 and 40, and the last holds only 5 bytes.
            for (int i = 0; i < data.Length; i += LS_AcknowledgePacketFields.PacketHeadLength)
            {
                // Skip, Take and ToArray build a new array for each slice, so records do not share
                // the caller's array.
                LS_AcknowledgePacketPacket ospfv1 = new LS_AcknowledgePacketPacket(data.Skip(i).Take(LS_AcknowledgePacketFields.PacketHeadLength).ToArray());
                output.Add(ospfv1);
            }
            return output;
        }


    }
   
}
