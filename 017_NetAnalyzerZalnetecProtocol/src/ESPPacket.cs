/*
 * Reads the fixed part of an ESP packet from a stored byte array: a four-byte SPI at offset 0 and
 * a four-byte sequence number at offset 4, both at hard-coded offsets. Everything after them is
 * handed back as payload. Padding, pad length, next header and authentication data are not
 * separated, so any trailer stays inside PayloadData.
 */
using System;
using System.Linq;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    public class ESPPacket
    {
        public byte[] rawData { get; set; }

        public ESPPacket(byte[] data )
        {
            // 数据格式 
/*
            0                   1                   2                   3
            0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            |               Security Parameters Index (SPI)                 |
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            |                      Sequence Number                          |
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            |                    Payload Data* (variable)                   |
            ~                                                               ~
            |                                                               |
            +              +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+                |
            |              |     Padding (0-255 bytes)                      |
            +-+-+-+-+-+-+-+-+                   +-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            |                               |Pad Length     |Next Header of |
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            |          Next Header          |
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            |  Authentication Data(variable) |
            ~                                                               ~
            |                                                               |
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
*/
            this.rawData = data; 
        }
        
            /// <summary>
            /// Formats bytes 0 to 3 through StringValue and prefixes "0x", giving a display string
            /// rather than a number.
            /// </summary>
            public string EspSpi
            {
                get
                {
                    return "0x" + this.rawData.Sub(0, 4).StringValue();
                }
            }
            /// <summary>
            /// Bytes 4 to 7, converted by ToInt into an int.
            /// </summary>
            public int EspSequenceNumber
            {
                get
                {
                    return this.rawData.Sub(4, 4).ToInt();
                }
            }
            /// <summary>
            /// Skip(8) copies everything after the two header words; an array of fewer than eight
            /// bytes yields an empty array.
            /// </summary>
            public byte[] PayloadData
            {
                get
                {
                    return this.rawData.Skip(8).ToArray();
                }
            }
    }
}
