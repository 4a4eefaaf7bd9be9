/*
 * Decodes an OSPFv3 Hello body. HelloFields turns the field widths into cumulative byte offsets
 * once, in its static constructor, and HelloPacket reads each field from rawData at those offsets
 * whenever a property is accessed. The fixed part takes 20 bytes and ends after the backup
 * designated router. Everything from offset 20 onward is read as a sequence of 4-byte neighbor
 * IDs. Router IDs become IPAddress values by passing the string from FormatToIpv4 to
 * IPAddress.Parse.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace NetAnalyzer.ZalnetecProtocol.OSPFv3
{
    public struct HelloFields
    {
        public static readonly int InterfaceID;
        public static readonly int RouterPriority;
        public static readonly int Options;
        public static readonly int HelloInterval;
        public static readonly int RouterDeadInterval;
        public static readonly int DesignatedRouter;
        public static readonly int BackupDesignatedRouter;
        public static readonly int ActiveNeighbor;

        public static readonly int InterfaceIDPostion;
        public static readonly int RouterPriorityPostion;
        public static readonly int OptionsPostion;
        public static readonly int HelloIntervalPostion;
        public static readonly int RouterDeadIntervalPostion;
        public static readonly int DesignatedRouterPostion;
        public static readonly int BackupDesignatedRouterPostion;
        public static readonly int ActiveNeighborPostion;
        public static readonly int PayloadPostion;
        /// <summary>
        /// The offsets follow from the widths: InterfaceID 0, RouterPriority 4, Options 5,
        /// HelloInterval 8, RouterDeadInterval 10, DesignatedRouter 12, BackupDesignatedRouter 16
        /// and ActiveNeighbor 20. PayloadPostion 24 lies one neighbor past that. Changing any width
        /// shifts every later offset.
        /// </summary>
        static HelloFields()
        {
            InterfaceID = 4;
            RouterPriority = 1;
            Options = 3;
            HelloInterval = 2;
            RouterDeadInterval = 2;
            DesignatedRouter = 4;
            BackupDesignatedRouter = 4;
            ActiveNeighbor = 4;


            // The widths must be assigned before this chain runs, because an unassigned static
            // still reads 0 and would collapse the offsets.
            InterfaceIDPostion = 0;
            RouterPriorityPostion = InterfaceIDPostion + InterfaceID;
            OptionsPostion = RouterPriorityPostion + RouterPriority;
            HelloIntervalPostion = OptionsPostion + Options;
            RouterDeadIntervalPostion = HelloIntervalPostion + HelloInterval;
            DesignatedRouterPostion = RouterDeadIntervalPostion + RouterDeadInterval;
            BackupDesignatedRouterPostion = DesignatedRouterPostion + DesignatedRouter;
            ActiveNeighborPostion = BackupDesignatedRouterPostion + BackupDesignatedRouter;
            PayloadPostion = ActiveNeighborPostion + ActiveNeighbor;
        }

    }

    public class HelloPacket
    {
        public byte[] rawData { get; set; }
        public HelloPacket(byte[] data)
        {
            rawData = data;
        }
        /// <summary>
        /// Unlike the other packet classes, this returns the whole buffer length, neighbor list
        /// included, rather than a fixed header size.
        /// </summary>
        public int PacketHeadLength
        {
            get
            {
                return rawData.Length;
            }
        }

        public int InterfaceID
        {
            get
            {
                // Reads the four bytes at offset 0.
                return rawData.Sub(HelloFields.InterfaceIDPostion, HelloFields.InterfaceID).ToInt();
            }
        }

        public byte RouterPriority
        {
            get
            {
                return rawData[HelloFields.RouterPriorityPostion];
            }
        }

        public byte[] Options
        {
            get
            {
                // Copies the three bytes from offset 5 on every access. Each flag property below
                // calls this again.
                return rawData.Skip(HelloFields.OptionsPostion).Take(HelloFields.Options).ToArray();

            }
        }

        /// <summary>
        /// Uses the same bit layout as DB_DescriptionPacket: F, I, L and AF are bits 3 to 0 of
        /// Options[1], and DC through V6 are bits 5 to 0 of Options[2].
        /// </summary>
        public int F
        {
            get
            {
                return ((Options[1] & 0x08) >> 0x03);
            }
        }

        public int I
        {
            get
            {
                return ((Options[1] & 0x04) >> 0x02);
            }
        }

        public int L
        {
            get
            {
                return ((Options[1] & 0x02) >> 0x01);
            }
        }

        public int AF
        {
            get
            {
                return (Options[1] & 0x01);
            }
        }

        public int DC
        {
            get
            {
                return ((Options[2] & 0x20) >> 0x05);
            }
        }

        public int R
        {
            get
            {
                return ((Options[2] & 0x10) >> 0x04);
            }
        }

        public int N
        {
            get
            {
                return ((Options[2] & 0x08) >> 0x03);
            }
        }

        public int MC
        {
            get
            {
                return ((Options[2] & 0x04) >> 0x02);
            }
        }

        public int E
        {
            get
            {
                return ((Options[2] & 0x02) >> 0x01);
            }
        }

        public int V6
        {
            get
            {
                return (Options[2] & 0x01);
            }
        }

        public ushort HelloInterval
        {
            get
            {
                // Reads the two bytes at offset 8. RouterDeadInterval below reads the two bytes at
                // offset 10.
                return (ushort)rawData.Sub(HelloFields.HelloIntervalPostion, HelloFields.HelloInterval).ToIntu16();
            }
        }

        public ushort RouterDeadInterval
        {
            get
            {
                return (ushort)rawData.Sub(HelloFields.RouterDeadIntervalPostion, HelloFields.RouterDeadInterval).ToIntu16();
            }
        }

        public IPAddress DesignatedRouter
        {
            get
            {
                // The four bytes at offset 12 go through FormatToIpv4 to a string, which
                // IPAddress.Parse turns back into an address. BackupDesignatedRouter does the same
                // at offset 16.
                return IPAddress.Parse(rawData.FormatToIpv4(HelloFields.DesignatedRouterPostion));
            }
        }

        public IPAddress BackupDesignatedRouter
        {
            get
            {
                return IPAddress.Parse(rawData.FormatToIpv4(HelloFields.BackupDesignatedRouterPostion));
            }
        }

        public List<IPAddress> ActiveNeighborList
        {
            get
            {
                // The list is built anew on each access, so repeated reads repeat the parsing.
                List<IPAddress> iplist = new List<IPAddress>();
                int index = HelloFields.ActiveNeighborPostion;

                // The loop runs while at least two bytes remain from index. For example, a 28-byte
                // buffer yields neighbors at offsets 20 and 24, then stops at index 28. A buffer
                // of 21 bytes or fewer gives an empty list.
                while (rawData.Length > index + 1)
                {
                    iplist.Add(rawData.ToIpaddress(index));
                    index += HelloFields.ActiveNeighbor;
                }
                return iplist;
            }
        }
    }
}
