using System;
using System.Linq;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Offsets when every optional field is present: checksum at 4, offset at 6, key at 8, sequence
    /// at 12, payload at 16. A field whose flag is clear takes no room, so key and sequence move
    /// forward (see GREv0Packet.KeyPostion).
    /// </summary>
    internal struct GREv0Fields
    {
        public static readonly int Checksum;
        public static readonly int Offset;
        public static readonly int Key;
        public static readonly int SequenceNumber;

        public static readonly int ChecksumPostion;
        public static readonly int OffsetPostion;
        public static readonly int KeyPostion;
        public static readonly int SequenceNumberPostion;
        public static readonly int PayloadPostion;

        static GREv0Fields()
        {
            Checksum = 2;
            Offset = 2;
            Key = 4;
            SequenceNumber = 4;

            ChecksumPostion = 4;
            OffsetPostion = Checksum + ChecksumPostion;
            KeyPostion = Offset + OffsetPostion;
            SequenceNumberPostion = Key + KeyPostion;
            PayloadPostion = SequenceNumber + SequenceNumberPostion;
        }
    }

    /// <summary>
    /// Reads GREv0 optional fields. Each getter throws when its flag bit is clear instead of
    /// returning a default.
    /// </summary>
    public class GREv0Packet : GREPacket
    {
        
        public GREv0Packet(byte[] data)
            : base(data)
        {
        /*
        The checksum definition for GREv0 is: 
    
            Checksum (optional)  The Checksum field contains the IP (one's 
                         complement) checksum of the GRE header and 
                         the payload packet.
    
            Reserved1 (optional)  This field is reserved for future 
                         expansion (GREv0).
            */
        }
        
            /// <summary>
            /// Requires C set; otherwise NotImplementedException, so callers should test C before
            /// reading.
            /// </summary>
            public ushort Checksum
            {
                get
                {
                    if (C == 1)
                    {
                        return rawData.Sub(GREv0Fields.ChecksumPostion, GREv0Fields.Checksum).ToUShort();
                    }
                    else
                    {
                        throw new NotImplementedException ( "GREv0 has C flag is none, haven't defined Checksum ");
                    }
                }
            }
            
            /// <summary>
            /// Requires R set; reads bytes 6 and 7.
            /// </summary>
            public ushort Offset
            {
                get
                {
                    if (R == 1)
                    {
                        return rawData.Sub(GREv0Fields.OffsetPostion, GREv0Fields.Offset).ToUShort();
                    }
                    else
                    {
                        throw new NotImplementedException ( "GREv0 has R flag is none, haven't defined Offset ");
                    }
                }
            }
            
            /// <summary>
            /// Key follows the checksum/offset word, which is there only when C or R is set.
            /// </summary>
            int KeyPostion
            {
                get { return C == 1 || R == 1 ? GREv0Fields.KeyPostion : GREv0Fields.ChecksumPostion; }
            }

            /// <summary>
            /// Requires K set; returns the key as "0x"-prefixed text.
            /// </summary>
            public string Key
            {
                get
                {
                    if (K == 1)
                    {
                        return "0x" + rawData.Sub(KeyPostion, GREv0Fields.Key).StringValue();
                    }
                    else
                    {
                        throw new NotImplementedException ( "GREv1 has A flag is none, haven't defined Key ");
                    }
                }
            }

            /// <summary>
            /// Requires S set; follows the key when K is set.
            /// </summary>
            public int SequenceNumber
            {
                get
                {
                    if (S == 1)
                    {
                        return rawData.Sub(KeyPostion + K * GREv0Fields.Key, GREv0Fields.SequenceNumber).ToInt();
                    }
                    else
                    {
                        throw new NotImplementedException ( "GREv1 has S flag is none, haven't defined Sequence Number ");
                    }
                }
            }
            

            /// <summary>
            /// Counts present fields: 4 base, 4 for checksum/offset when C or R is set, 4 for key,
            /// 4 for sequence. For example, K and S set gives 12.
            /// </summary>
            public int HeadLength
            {
                get
                {
                    int iLength = 4;
                    
                    if (C == 1 || R == 1)
                        iLength += 4; 
                    if (K == 1)
                        iLength += 4;

                    switch (S)
                    {
                        case 1:
                            iLength += 4;
                            break;
                        default:
                            break;
                    }
                    
                    return iLength;
                }
            }
            

            public byte[] PayloadData
            {
                get
                {
                    // Returns null rather than an empty array when the header fills the whole
                    // capture, so callers must check for null.
                    if (HeadLength < this.rawData.Length)
                    {
                        return this.rawData.Skip(HeadLength).ToArray();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            
    }
}
