/*
 * Decodes OSPFv3 Link State Request entries of 12 bytes each: two reserved bytes, a two-byte LS
 * type, a four-byte link state ID and a four-byte advertising router. LS_RequestFields derives the
 * offsets once. LS_RequestPacket reads one entry's fields from rawData on access, and
 * CreatRequestList slices a byte run into consecutive entries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace NetAnalyzer.ZalnetecProtocol.OSPFv3
{
    public struct LS_RequestFields
    {
        public static readonly int ResBits;
        public static readonly int LinkStataType;
        public static readonly int LinkStateID;
        public static readonly int AdvertisingRouter;

        public static readonly int ResBitsPostion;
        public static readonly int LinkStataTypePostion;
        public static readonly int LinkStateIDPostion;
        public static readonly int AdvertisingRouterPostion;
        public static readonly int PacketHeadLength;

        /// <summary>
        /// The widths are assigned before the offsets so the chain sees real values. The offsets
        /// come out as 0, 2, 4 and 8, ending at PacketHeadLength 12.
        /// </summary>
        static LS_RequestFields()
        {
            ResBits = 2;
            LinkStataType = 2;
            LinkStateID = 4;
            AdvertisingRouter = 4;

            ResBitsPostion = 0;
            LinkStataTypePostion = ResBitsPostion + ResBits;
            LinkStateIDPostion = LinkStataTypePostion + LinkStataType;
            AdvertisingRouterPostion = LinkStateIDPostion + LinkStateID;
            PacketHeadLength = AdvertisingRouterPostion + AdvertisingRouter;
        }

    }

    public class LS_RequestPacket
    {
        public byte[] rawData { get; set; }
        public LS_RequestPacket(byte[] data)
        {
            rawData = data;
        }
        public int PacketHeadLength
        {
            get
            {
                return LS_RequestFields.PacketHeadLength;
            }
        }
        public ushort ResBits
        {
            get
            {
                // The reserved bytes are returned as read and are not checked against any value.
                return (ushort)rawData.Sub(LS_RequestFields.ResBitsPostion, LS_RequestFields.ResBits).ToIntu16();
            }
        }
        public Ospfv3LsType LinkStataType
        {
            get
            {
                // A type number with no named member still casts to Ospfv3LsType.
                return (Ospfv3LsType)rawData.Sub(LS_RequestFields.LinkStataTypePostion, LS_RequestFields.LinkStataType).ToIntu16();
            }
        }
        public IPAddress LinkStateID
        {
            get
            {
                // Bytes 4 to 7 pass through FormatToIpv4 and IPAddress.Parse. AdvertisingRouter
                // does the same with bytes 8 to 11.
                return IPAddress.Parse(rawData.FormatToIpv4(LS_RequestFields.LinkStateIDPostion));
            }
        }
        public IPAddress AdvertisingRouter
        {
            get
            {
                return IPAddress.Parse(rawData.FormatToIpv4(LS_RequestFields.AdvertisingRouterPostion));
            }
        }

        public static List<LS_RequestPacket> CreatRequestList(byte[] data)
        {
            List<LS_RequestPacket> output = new List<LS_RequestPacket>();
            // Steps from offset 0 by a 12-byte stride. For example, 30 bytes give entries at 0, 12
            // and 24, with the last only 6 bytes long. An empty array gives an empty list.
            for (int i = 0; i < data.Length; i += LS_RequestFields.PacketHeadLength)
            {
                // Each entry gets its own copied slice of the input.
                LS_RequestPacket ospfv1 = new LS_RequestPacket(data.Skip(i).Take(LS_RequestFields.PacketHeadLength).ToArray());
                output.Add(ospfv1);
            }
            return output;
        }
    }
}
