/*
 * Wraps a raw OSPFv3 Database Description body and decodes its fields on demand. Each property
 * reads rawData at the offsets and widths held in DB_DescriptionFields. The Options bytes are
 * sliced into a new array on every access, and each single-bit flag property indexes into that
 * fresh copy. Bytes from DB_DescriptionFields.PayloadPostion onward are read as a run of 20-byte
 * LSA headers, which GetLS_AckList parses through LS_AcknowledgePacketPacket.CreatOspfv3LSA and
 * then caches.
 */
using System.Collections.Generic;
using System.Linq;

namespace NetAnalyzer.ZalnetecProtocol.OSPFv3
{
    public class DB_DescriptionPacket
    {
        /// <summary>
        /// No length check is made on construction; each property indexes this buffer directly when
        /// it is read.
        /// </summary>
        public byte[] rawData { get; set; }
        public DB_DescriptionPacket(byte[] data)
        {
            rawData = data;
        }
        /// <summary>
        /// Returns the fixed size from DB_DescriptionFields, not anything measured from rawData.
        /// </summary>
        public int PacketHeadLength
        {
            get
            {
                return DB_DescriptionFields.PacketHeadLength;
            }
        }
        public byte ResBits
        {
            get
            {
                return rawData[DB_DescriptionFields.ResBitsPostion];
            }
        }

        public byte[] Options
        {
            get
            {
                // Copies the bytes on each call. The flag properties below use only Options[1] and
                // Options[2].
                return rawData.Skip(DB_DescriptionFields.OptionsPostion).Take(DB_DescriptionFields.Options).ToArray();

            }
        }

        public int F
        {
            get
            {
                // Each flag masks one bit and shifts it down to yield 0 or 1. F, I, L and AF are
                // bits 3 to 0 of Options[1].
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
                // DC, R, N, MC, E and V6 are bits 5 to 0 of Options[2]. For example, Options[2] =
                // 0x13 gives R = 1, E = 1 and V6 = 1, and the other three are 0.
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
        public ushort InterfaceMTU
        {
            get
            {
                // Reads two bytes at InterfaceMTUPostion, converts them with ToIntu16 and narrows
                // the result to ushort.
                return (ushort)rawData.Sub(DB_DescriptionFields.InterfaceMTUPostion, DB_DescriptionFields.InterfaceMTU).ToIntu16();
            }
        }
        public byte ResBits1
        {
            get
            {
                return rawData[DB_DescriptionFields.ResBits1Postion];
            }
        }

        public byte DBDescription
        {
            get
            {
                return rawData[DB_DescriptionFields.DBDescriptionPostion];
            }
        }
        public int db_R
        {
            get
            {
                // db_R, db_I, db_M and db_MS are bits 3 to 0 of the DBDescription byte. For
                // example, 0x07 gives db_I, db_M and db_MS all equal to 1 and db_R equal to 0.
                return ((DBDescription & 0x08) >> 0x03);
            }
        }
        public int db_I
        {
            get
            {
                return ((DBDescription & 0x04) >> 0x2);
            }
        }
        public int db_M
        {
            get
            {
                return ((DBDescription & 0x02) >> 0x01);
            }
        }
        public int db_MS
        {
            get
            {
                return (DBDescription & 0x01);
            }
        }
        public int DDSequence
        {
            get
            {
                return rawData.Sub(DB_DescriptionFields.DDSequencePostion, DB_DescriptionFields.DDSequence).ToInt();
            }
        }

        public byte[] PayloadData
        {
            get
            {
                // Returns everything from PayloadPostion to the end, which is empty when rawData
                // is no longer than that offset.
                return rawData.Skip(DB_DescriptionFields.PayloadPostion).ToArray();
            }
        }

        /// <summary>
        /// Cache for GetLS_AckList. It stays null until a payload of at least 20 bytes has been
        /// parsed.
        /// </summary>
        List<LS_AcknowledgePacketPacket> __LSList;

        public List<LS_AcknowledgePacketPacket> GetLS_AckList()
        {
            // Parsing happens only on the first call that finds a long enough payload. Later calls
            // return the same list, even if rawData has been replaced in between.
            if(__LSList == null)
            {
                // 20 is LS_AcknowledgePacketFields.PacketHeadLength. A shorter payload leaves the
                // cache null, so this call returns null and the next call checks again.
                if (this.PayloadData.Length >= 20)
                {
                    __LSList = LS_AcknowledgePacketPacket.CreatOspfv3LSA(this.PayloadData);
                }
            }
            return __LSList;
        }
    }
}
