/*
 * Decodes the first four bytes of a GRE header from a stored array. Byte 0 holds five one-bit
 * flags and a three-bit recursion count, byte 1 holds more flags and a three-bit version, and
 * bytes 2 and 3 hold the protocol type. A and Flags read Version first, pick their bit mask from
 * it, and throw NotImplementedException for any version they do not handle. GREFields gives the
 * fixed offsets 0, 1 and 2; optional fields after byte 4 are read by derived classes such as
 * GREv0Packet.
 */
using System;
using NetAnalyzer;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    public struct GREFields
    {
        public static readonly int CRKSsRecur;
        public static readonly int FlagsVersion;
        public static readonly int Protocol;

        public static readonly int CRKSsRecurtPostion;
        public static readonly int FlagsVersionPostion;
        public static readonly int ProtocolPostion;
        
        /// <summary>
        /// Sizes 1, 1 and 2 give offsets 0, 1 and 2. The sizes are set first so the sums are not
        /// built from zeros.
        /// </summary>
        static GREFields()
        {
            CRKSsRecur = 1;
            FlagsVersion = 1;
            Protocol = 2;

            CRKSsRecurtPostion = 0;
            FlagsVersionPostion = CRKSsRecur + CRKSsRecurtPostion;
            ProtocolPostion = FlagsVersion + FlagsVersionPostion;
        }
    }


    public class GREPacket
    {
        public byte[] rawData { get; set; }

        public GREPacket(byte[] data )
        {
            // 数据格式 
/*
            0                   1                   2                   3
            0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            |C R K S s Recur  |    Flags    | Ver | Protocol Type |     Checksum / Offest (optional)     |     Key (optional)      |   Sequence Number (optional)   |     Routing (optional)    |
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            |         Checksum (optional)   |         Offset (optional)     |
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
*/
            
            this.rawData = data; 
        }
        
            /// <summary>
            /// The first two bytes together as one ushort, covering every flag bit and the version
            /// at once.
            /// </summary>
            public ushort CRKSsAFlagsVersion
            {
                get
                {
                    return this.rawData.Sub(0, 2).ToUShort();
                }
            }
            /// <summary>
            /// Each single-bit property masks byte 0 and shifts that bit down to 0 or 1. For byte
            /// 0xB0, C, K and S come out 1, while R and s come out 0.
            /// </summary>
            public ushort C
            {
                get
                {
                    return (ushort)((this.rawData[0] & 0x80) >> 7);
                }
            }
            public ushort R
            {
                get
                {
                    return (ushort)((this.rawData[0] & 0x40) >> 6);
                }
            }
            public ushort K
            {
                get
                {
                    return (ushort)((this.rawData[0] & 0x20) >> 5);
                }
            }
            public ushort S
            {
                get
                {
                    return (ushort)((this.rawData[0] & 0x10) >> 4);
                }
            }
            public ushort s
            {
                get
                {
                    return (ushort)((this.rawData[0] & 0x08) >> 3);
                }
            }
            public ushort Recur
            {
                get
                {
                    // Low three bits of byte 0, so the value runs from 0 to 7; byte 0xB0 gives 0.
                    return (ushort)(this.rawData[0] & 0x07);
                }
            }
            
            public GREVersion Version//RFC1701,RFC2784 Version
            {
                get
                {
                    //数据包中最后三位(低三位)表示
                    return (GREVersion)(this.rawData[1] & 0x07);
                }
            }

//以下是先判断版本解析的数据项
            public ushort A
            {
                get
                {
                    // Under GREv1, A is the top bit of byte 1.
                    if (this.Version == GREVersion.GREv1)
                        return (ushort)((this.rawData[1] & 0x80) >> 7);
                    else
                        throw new NotImplementedException("Version 0 and 1 has not defined A");
                }
            }
            
            
            
            public ushort Flags
            {
                get
                {
                    // Under GREv1, Flags takes bits 6 to 3 of byte 1 (mask 0x78), because the top
                    // bit belongs to A. Under GREv0 it takes all five upper bits (mask 0xF8). For
                    // byte 0x81 under GREv1, A is 1 and Flags is 0.
                    if (this.Version == GREVersion.GREv1)
                        return (ushort)((this.rawData[1] & 0x78) >> 3);
                    else if (this.Version == GREVersion.GREv0)
                        return (ushort)((this.rawData[1] & 0xF8) >> 3);
                    else
                        throw new NotImplementedException("Version 0 and 1 has not defined A");
                }
            }
            
            
            //Protocol
            public EthernetProtocolType Protocol
            {
                get
                {
                    // Bytes 2 and 3 are converted to a ushort and cast to EthernetProtocolType
                    // without checking that the result is a named value.
                    return (EthernetProtocolType)this.rawData.Sub(GREFields.ProtocolPostion, GREFields.Protocol).ToUShort();
                }
            }
            
    }
}
