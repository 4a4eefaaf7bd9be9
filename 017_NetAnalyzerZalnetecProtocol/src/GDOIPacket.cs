/*
 * Reads a GDOI header from a byte array. GDOIFields holds each field's size, and its static
 * constructor derives each offset by adding the previous offset and size. GDOIPacket keeps the
 * caller's array, and every property reads its bytes when called. Cookies and the message ID come
 * back as strings from StringValue and the length as an int from ToInt. The one-byte fields come
 * back as raw bytes, with the version byte split into two nibbles.
 */
using System;
using System.Linq;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    public struct GDOIFields
    {
        
        /// <summary>
        /// Sizes in bytes, filled in by the static constructor below rather than by initializers.
        /// </summary>
        public static readonly int InitiatorCookie;//Cookie
        public static readonly int ResponderCookie;//Cookie
        public static readonly int NextPayload;//下一负载
        public static readonly int MjrVersionMnrVersion;//版本
        public static readonly int ExchangeType;//交换类型
        public static readonly int Flags;//标志
        public static readonly int MessageID;//消息ID
        public static readonly int Length;//长度

        public static readonly int InitiatorCookiePostion;
        public static readonly int ResponderCookiePostion;
        public static readonly int NextPayloadPostion;
        public static readonly int MjrVersionMnrVersionPostion;
        public static readonly int ExchangeTypePostion;
        public static readonly int FlagsPostion;
        public static readonly int MessageIDPostion;
        public static readonly int LengthPostion;
        public static readonly int PayloadPostion;
        
        /// <summary>
        /// Sizes must be set before positions, since each position adds the size before it. The
        /// result is cookies at 0 and 8, NextPayload 16, version 17, ExchangeType 18, Flags 19,
        /// MessageID 20, Length 24 and PayloadPostion 28.
        /// </summary>
        static GDOIFields()
        {
            InitiatorCookie = 8;//Cookie
            ResponderCookie = 8;//Cookie
            NextPayload = 1;//下一负载
            MjrVersionMnrVersion = 1;//版本
            ExchangeType = 1;//交换类型
            Flags = 1;//标志
            MessageID = 4;//消息ID
            Length = 4;//长度
            
            InitiatorCookiePostion = 0;
            ResponderCookiePostion = InitiatorCookiePostion + InitiatorCookie;
            NextPayloadPostion = ResponderCookiePostion + ResponderCookie;
            MjrVersionMnrVersionPostion = NextPayloadPostion + NextPayload;
            ExchangeTypePostion = MjrVersionMnrVersionPostion + MjrVersionMnrVersion;
            FlagsPostion = ExchangeTypePostion + ExchangeType;
            MessageIDPostion = FlagsPostion + Flags;
            LengthPostion = MessageIDPostion + MessageID;
            PayloadPostion = LengthPostion + Length;
        }
    }

    public class GDOIPacket
    {
        public byte[] rawData { get; set; }

        public GDOIPacket(byte[] data )
        {
            /*
            数据格式
            0                   1                   2                   3
            0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            |                       Initiator Cookie                        |
            |                                                               |
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            |                       Responder Cookie                        |
            |                                                               |
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            | Next Payload  | MjrVer | MnrVer |  Exchange T   |     Flags     |
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            |                          Message ID                           |
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            |                             Length                            |
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            ~                         Payload Data                             ~
            |                                                             |
            +-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+
            */
            
            this.rawData = data; 
        }
        
            /// <summary>
            /// Gives the whole array's length, payload included.
            /// </summary>
            public int PacketHeadLength
            {
                get
                {
                    return this.rawData.Length;
                }
            }
            
            /// <summary>
            /// Bytes 0 to 7 passed to StringValue, so the cookie is shown as text, not as a number.
            /// </summary>
            public string  InitiatorCookie
            {
                get
                {
                    return this.rawData.Sub(GDOIFields.InitiatorCookiePostion, GDOIFields.InitiatorCookie).StringValue();
                }
            }
            
            public string  ResponderCookie
            {
                get
                {
                    return this.rawData.Sub(GDOIFields.ResponderCookiePostion, GDOIFields.ResponderCookie).StringValue();
                }
            }
            
            public byte NextPayload
            {
                get
                {
                    return this.rawData[GDOIFields.NextPayloadPostion];
                }
            }
            
            /// <summary>
            /// One byte carrying both version numbers, which MjrVersion and MnrVersion split apart
            /// below.
            /// </summary>
            public byte MjrVersionMnrVersion
            {
                get
                {
                    return this.rawData[GDOIFields.MjrVersionMnrVersionPostion];
                }
            }
            
            //gdoi版本
            //http://www.rfc-editor.org/rfc/rfc6407.txt
            public int MjrVersion
            {
                get
                {
                    // High nibble: for the byte 0x10, (0x10 & 0xF0) >> 4 gives 1.
                    return (MjrVersionMnrVersion & 0xF0)>>4;
                }
            }
            
            public int MnrVersion
            {
                get
                {
                    // Low nibble: the same byte 0x10 gives 0, so the pair reads as version 1.0.
                    return MjrVersionMnrVersion & 0x0F;
                }
            }

            public byte ExchangeType
            {
                get
                {
                    return this.rawData[GDOIFields.ExchangeTypePostion];
                }
            }
            
            public byte Flags
            {
                get
                {
                    return this.rawData[GDOIFields.FlagsPostion];
                }
            }
            
            //http://h20000.www2.hp.com/bc/docs/support/SupportManual/c02768337/c02768337.pdf
            public string  MessageID
            {
                get
                {
                    return this.rawData.Sub(GDOIFields.MessageIDPostion, GDOIFields.MessageID).StringValue();
                }
            }
            
            /// <summary>
            /// The four bytes at offset 24, read through ToInt. The value is taken as stored and is
            /// not compared with the array's actual length.
            /// </summary>
            public int Length
            {
                get
                {
                    return this.rawData.Sub(GDOIFields.LengthPostion, GDOIFields.Length).ToInt();
                }
            }

                        /// <summary>
                        /// Copies everything from offset 28; an array of 28 bytes or fewer gives an
                        /// empty array.
                        /// </summary>
                        public byte[] PayloadData
            {
                get
                {
                    return this.rawData.Skip(GDOIFields.PayloadPostion).ToArray();
                }
            }
    }
}
