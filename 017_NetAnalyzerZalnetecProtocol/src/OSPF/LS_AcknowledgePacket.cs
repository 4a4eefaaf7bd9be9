/*
 * Decodes the 20-byte LSA headers carried in an OSPF Link State Acknowledgment.
 * LS_AcknowledgeFields holds each header field's size and an offset chained from the previous one,
 * and LS_AcknowledgePacket reads each field from its stored array on every access. The static
 * CreatOspfLSA cuts an acknowledgment body into consecutive 20-byte pieces and wraps each piece in
 * its own LS_AcknowledgePacket, so an instance made there stands for one header. The Options byte
 * is exposed both whole and as eight properties that each return 0 or 1.
 */
using NetAnalyzer.Unitls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

//增加2012-12-25：
//为新的头文件格式增加扩展使用的Options字段,增加了函数进行操作说明Options的意义；
namespace NetAnalyzer.ZalnetecProtocol.OSPF
{   /// <summary>
   /// Link State Acknowledgement Packet
   /// </summary>
    public struct LS_AcknowledgeFields
    {
        /// <summary>
        /// Byte sizes of the header fields. The offsets below chain from them: LSAge at 0, Options
        /// at 0 + 2 = 2, LSType at 3, LinkStateID at 4, AdvertisingRouter at 8, sequence number at
        /// 12, checksum at 16 and length at 18.
        /// </summary>
        public static readonly int LSAge = 2;
        public static readonly int Options = 1; //扩展为1byte,在OSPFv2中Options为1byte;
        public static readonly int LSType = 1;
        public static readonly int LinkStateID = 4;
        public static readonly int AdvertisingRouter = 4;
        public static readonly int LSSequenceNumber = 4;
        public static readonly int LSChecksum = 2;
        public static readonly int Length = 2;

        public static readonly int LSAgePostion = 0;
        public static readonly int OptionsPostion = LSAgePostion + LSAge;
        public static readonly int LSTypePostion = OptionsPostion + Options;
        public static readonly int LinkStateIDPostion = LSTypePostion + LSType;
        public static readonly int AdvertisingRouterPostion = LinkStateIDPostion + LinkStateID;
        public static readonly int LSSequenceNumberPostion = AdvertisingRouterPostion + AdvertisingRouter;
        public static readonly int LSChecksumPostion = LSSequenceNumberPostion + LSSequenceNumber;
        public static readonly int LengthPostion = LSChecksumPostion + LSChecksum;
        /// <summary>
        /// Length's offset of 18 plus its 2 bytes gives 20, the header size that CreatOspfLSA also
        /// hardcodes as its step.
        /// </summary>
        public static readonly int PayloadDataPostion = LengthPostion + Length;

//        PayloadData变长字段存放LSAs的头部，字节长度为 20Byte 为一个头部
    }
    /// <summary>
    /// Link State Acknowledgement Packet
    /// </summary>
    public class LS_AcknowledgePacket
    {

        /// <summary>
        /// The array is stored as given, with no copy and no length check.
        /// </summary>
        public byte[] rawData { get; set; }

        /// <summary>
        /// 构造函数，LSAs头部对象
        /// </summary>
        /// <param name="data"></param>
        public LS_AcknowledgePacket(byte[] data)
        {
            rawData = data;
        }

        /// <summary>
        /// 链路状态年龄
        /// </summary>
        public UInt16 LinkStateAge
        {
            get
            {
                return rawData
                    .Skip(LS_AcknowledgeFields.LSAgePostion, LS_AcknowledgeFields.LSAge)
                    .ToUint16();
            }
        }
        /// <summary>
        /// 选项字段
        /// </summary>
        public byte Options
        {
            get
            {
                 // The bit properties below each read one bit of this byte, so 0x02 gives E = 1
                 // and 0 for the rest.
                 return rawData[LS_AcknowledgeFields.OptionsPostion];
            }
        }

        /// <summary>
        /// DN位，不适用
        /// </summary>
        public int DN
        {
            get
            {
                // Masking and then shifting by the bit's position leaves 0 or 1; the top bit needs
                // a shift of 7.
                return (rawData[LS_AcknowledgeFields.OptionsPostion] & 0x80) >> 7; //1为没有Down,跳过; 0x1000 0000 >> 7
            }
        }
        /// <summary>
        /// O位，不适用
        /// </summary>
        public int O
        {
            get
            {
                return (rawData[LS_AcknowledgeFields.OptionsPostion] & 0x40) >> 6; //010 0000,取出该值
            }
        }
        /// <summary>
        /// DC位 0x0010 0000 >> 5
        /// </summary>
        public int DC
        {
            get
            {
                return (rawData[LS_AcknowledgeFields.OptionsPostion] & 0x20) >> 5;  
            }
        }

        /// <summary>
        /// L位，不适用
        /// </summary>
        public int L
        {
            get
            {
                return (rawData[LS_AcknowledgeFields.OptionsPostion] & 0x10) >> 4; 
            }
        }
        /// <summary>
        /// NP位 不适用
        /// </summary>
        public int NP
        {
            get
            {
                return (rawData[LS_AcknowledgeFields.OptionsPostion] & 0x08) >> 3;  
            }
        }
        /// <summary>
        /// MC位，不适用
        /// </summary>
        public int MC
        {
            get
            {
                return (rawData[LS_AcknowledgeFields.OptionsPostion] & 0x04) >> 2; 
            }
        }
        /// <summary>
        /// E位
        /// </summary>
        public int E
        {
            get
            {
                return (rawData[LS_AcknowledgeFields.OptionsPostion] & 0x02) >> 1; //0x0000 0010 >> 1
            }
        }
        /// <summary>
        /// MT位， 不适用
        /// </summary>
        public int MT
        {
            get
            {
                // The lowest bit needs no shift.
                return (rawData[LS_AcknowledgeFields.OptionsPostion] & 0x01); 
            }
        }

        /// <summary>
        ///链路状态类型
        /// </summary>
        public LSType LsType
        {
            get
            {
                // The single byte at offset 3 is cast straight to the LSType enum. C# allows any
                // byte value in this cast, so a type number with no named member still comes back
                // as that number.
                return (LSType)rawData[LS_AcknowledgeFields.LSTypePostion];
            }
        }

        /// <summary>
        /// 链路状态ID
        /// </summary>
        public IPAddress LinkStateID
        {
            get
            {
                return rawData.Skip(LS_AcknowledgeFields.LinkStateIDPostion).ToIpAddress();
            }
        }

        /// <summary>
        /// 通告路由器ID
        /// </summary>
        public IPAddress AdvertisingRouter
        {
            get
            {
                return rawData.Skip(LS_AcknowledgeFields.AdvertisingRouterPostion).ToIpAddress();
            }
        }

        /// <summary>
        ///  序列号
        /// </summary>
        public string LSsequenceNumber
        {
            get
            {
                // The 4 sequence bytes come back as text, "0x" followed by ToHexString's output,
                // rather than as a number.
                return "0x" + rawData
                    .Skip(LS_AcknowledgeFields.LSSequenceNumberPostion, LS_AcknowledgeFields.LSSequenceNumber)
                    .ToHexString();
            }
        }

        /// <summary>
        /// 校验和
        /// </summary>
        public UInt16 Checksum
        {
            get
            {
                return rawData
                    .Skip(LS_AcknowledgeFields.LSChecksumPostion, LS_AcknowledgeFields.LSChecksum)
                    .ToUint16();
            }
        }
        /// <summary>
        ///  长度字段
        /// </summary>
        public UInt16 Length
        {
            get
            {
                return rawData
                    .Skip(LS_AcknowledgeFields.LengthPostion, LS_AcknowledgeFields.Length)
                    .ToUint16();
            }
        }
            /// <summary>
        /// 剩余数据
        /// </summary>
        public byte[] PayloadData
        {
            get
            {
                // Anything past the 20-byte header is returned as a new array. For the exact
                // 20-byte slices made by CreatOspfLSA the difference is 0, so this returns null
                // rather than an empty array.
                if (rawData.Length - LS_AcknowledgeFields.PayloadDataPostion > 0)
                {
                    return rawData
                    .Skip(LS_AcknowledgeFields.PayloadDataPostion)
                    .ToArray();
                }
                else
                {
                    return null;
                }

            }
        }

        /// <summary>
        /// 创建LSAs头部列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<LS_AcknowledgePacket> CreatOspfLSA(byte[] data)
        { //每次截取20byte,存到LS_AcknowledgePacket对象集合

            List<LS_AcknowledgePacket> list = new List<LS_AcknowledgePacket>();
            // Steps through the data 20 bytes at a time. If the length is not a multiple of 20,
            // the last slice is shorter: 45 bytes give slices of 20, 20 and 5. An empty array
            // gives an empty list, and a null one throws on data.Length.
            for (int i = 0; i < data.Length; i = i + 20)
            {
                // ToArray copies each slice into its own array, so each LS_AcknowledgePacket is
                // independent of data and of the other instances.
                LS_AcknowledgePacket LS_AckhObject = new LS_AcknowledgePacket( data.Skip(i).Take(20).ToArray());
                list.Add(LS_AckhObject);
            }
            return list;
        }

    }

}
