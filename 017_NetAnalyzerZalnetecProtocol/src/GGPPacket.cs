/*
 * Reads a four-byte GGP header from a stored byte array: gateway type at offset 0, a byte at
 * offset 1 exposed as BitRes, and a two-byte sequence number at offset 2. GGPFields derives those
 * offsets from the sizes in its static constructor. GGPPacket reads each field from the array it
 * was given when the property is called.
 */
using System;
using System.Linq;
using NetAnalyzer;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    public struct GGPFields
    {
        public static readonly int GatewayType;
        public static readonly int BitRes;
        public static readonly int SequenceNumber;

        public static readonly int GatewayTypePostion;
        public static readonly int BitResPostion;
        public static readonly int SequenceNumberPostion;
        public static readonly int PayloadPostion;
        
        /// <summary>
        /// Each position is the previous position plus its size, giving 0, 1 and 2 and a payload
        /// start of 4. The sizes must be assigned first.
        /// </summary>
        static GGPFields()
        {
            GatewayType = 1;
            BitRes = 1;
            SequenceNumber = 2;

            GatewayTypePostion = 0;
            BitResPostion = GatewayTypePostion + GatewayType;
            SequenceNumberPostion = BitResPostion + BitRes;
            PayloadPostion = SequenceNumberPostion + SequenceNumber; ;
        }
    }

    public class GGPPacket
    {
        public byte[] rawData { get; set; }

        public GGPPacket(byte[] data )
        {
            /*
            数据格式
            0                   1                   2                   3
            0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            |     Type      |     Res       |        Sequence Number        |
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            */
            
            this.rawData = data; 
        }
        
            /// <summary>
            /// The full array length, not just the four header bytes.
            /// </summary>
            public int PacketHeadLength
            {
                get
                {
                    return this.rawData.Length;
                }
            }

            /// <summary>
            /// The byte is cast without checking that it is a defined GGPGatewayType value.
            /// </summary>
            public GGPGatewayType GatewayType
            {
                get
                {
                    return (GGPGatewayType)this.rawData[GGPFields.GatewayTypePostion];
                }
            }

            public byte BitRes
            {
                get
                {
                    return this.rawData[GGPFields.BitResPostion];
                }
            }

            public ushort SequenceNumber
            {
                get
                {
                    return this.rawData.Sub(GGPFields.SequenceNumberPostion, GGPFields.SequenceNumber).ToUShort();
                }
            }

            /// <summary>
            /// Copies from offset 4 on; a shorter array gives an empty result.
            /// </summary>
            public byte[] PayloadData
            {
                get
                {
                    return this.rawData.Skip(GGPFields.PayloadPostion).ToArray();
                }
            }
    }
}
