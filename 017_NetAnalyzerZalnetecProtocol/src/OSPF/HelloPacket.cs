/*
 * Reads an OSPFv2 Hello body from a byte array on demand: HelloPacket keeps the array given to its
 * constructor, and each property decodes its field from that array at every access, with nothing
 * cached. HelloFields supplies each field's byte size and a start offset built by adding the
 * previous offset and size. The eight single-bit properties all mask the same Options byte.
 * ToString calls every field getter and then the neighbor list, in order, to build a multi-line
 * text dump.
 */
using NetAnalyzer.Unitls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

//增加2012-12-25：
//为新的头文件格式增加扩展使用的Options字段,增加了函数进行操作说明Options的意义；
namespace NetAnalyzer.ZalnetecProtocol.OSPF
{
    /// <summary>
    /// OSPFv2 Hello (RFC 2328 A.3.2): NetworkMask 0, HelloInterval 4, Options 6, RouterPriority 7,
    /// RouterDeadInterval 8, DR 12, BDR 16, 邻居从 20 开始。
    /// </summary>
    public struct HelloFields
    {
        /// <summary>
        /// Sizes are in bytes. Each Postion below adds the previous field's size to that field's
        /// offset, so changing one size moves every later offset; for example, Options lands at 4 +
        /// 2 = 6.
        /// </summary>
        public static readonly int NetworkMask = 4;
        public static readonly int HelloInterval = 2;
        public static readonly int Options = 1;
        public static readonly int RouterPriority = 1;
        public static readonly int RouterDeadInterval = 4;
        public static readonly int DesignatendRouterIP = 4;
        public static readonly int BackDesignatendRouterIP = 4;

        /// <summary>
        /// The neighbor list has no entry in this chain. ActiveNeighborList hardcodes its start as
        /// 20, which equals BackDesignatendRouterIPPostion (16) plus its size (4), so the two
        /// values must be kept in step by hand.
        /// </summary>
        public static readonly int NetworkMaskPostion = 0;
        public static readonly int HelloIntervalPostion = NetworkMaskPostion + NetworkMask;
        public static readonly int OptionsPostion = HelloIntervalPostion + HelloInterval;
        public static readonly int RouterPriorityPostion = OptionsPostion + Options;
        public static readonly int RouterDeadIntervalPostion = RouterPriorityPostion + RouterPriority;
        public static readonly int DesignatendRouterIPPostion = RouterDeadIntervalPostion + RouterDeadInterval;
        public static readonly int BackDesignatendRouterIPPostion = DesignatendRouterIPPostion + DesignatendRouterIP;
    }

    /// <summary>
    /// This class is Hello Packet
    /// </summary>
    public class HelloPacket
    {
        /// <summary>
        /// The array is stored by reference and can be replaced through the public setter; every
        /// property reads whichever array is current.
        /// </summary>
        public byte[] rawData { get; set; }

        /// <summary>
        /// No null or length check is made here, so a short array only causes trouble when a
        /// property reads past its end.
        /// </summary>
        public HelloPacket(byte[] data)
        {
            //set rawData
            rawData = data;
        }


        /// <summary>
        /// Network Mask
        /// </summary>
        public IPAddress NetworkMask
        {
            get
            {
                // LINQ Skip drops the bytes before the offset, and ToIpAddress builds the address
                // from the sequence that follows; the DR and BDR getters use the same pattern.
                return rawData.Skip(HelloFields.NetworkMaskPostion).ToIpAddress();
            }
        }

        /// <summary>
        /// HelloInterval
        /// </summary>
        public UInt16 HelloInterval
        {
            get
            {
                // The two-argument Skip from NetAnalyzer.Unitls receives the field's offset and
                // byte count, and its bytes are converted to an unsigned 16-bit value.
                return rawData
                    .Skip(HelloFields.HelloIntervalPostion, HelloFields.HelloInterval)
                    .ToUint16();
            }
        }

        /// <summary>
        /// Options
        /// </summary>
        public byte Options
        {
            get
            {
                // The byte is returned unchanged, and the bit properties below split it: 0x42
                // reads as O = 1 and E = 1, with the other six bits at 0.
                return rawData[HelloFields.OptionsPostion];
            }
        }

        /// <summary>
        /// 一位, 扩展
        /// </summary>
        public int DN
        {
            get
            {
                // Each bit getter masks one bit and shifts it down to the lowest position, so the
                // result is always 0 or 1; here 0x80 and a shift of 7 take the top bit.
                return (rawData[HelloFields.OptionsPostion] & 0x80) >> 7; //1为没有Down,跳过; 0x1000 0000 >> 7
            }
        }
        /// <summary>
        /// 二位，扩展
        /// </summary>
        public int O
        {
            get
            {
                return (rawData[HelloFields.OptionsPostion] & 0x40) >> 6; //010 0000,取出该值
            }
        }
        /// <summary>
        ///  三位
        /// </summary>
        public int DC
        {
            get
            {
                return (rawData[HelloFields.OptionsPostion] & 0x20) >> 5; //0x0010 0000 >> 5 
            }
        }

        /// <summary>
        /// 四位
        /// </summary>
        public int L
        {
            get
            {
                return (rawData[HelloFields.OptionsPostion] & 0x10) >> 4; 
            }
        }
        /// <summary>
        /// 五位
        /// </summary>
        public int NP
        {
            get
            {
                return (rawData[HelloFields.OptionsPostion] & 0x08) >> 3; 
            }
        }
    
        /// <summary>
        /// 六位
        /// </summary>
        public int MC
        {
            get
            {
                return (rawData[HelloFields.OptionsPostion]& 0x04) >> 2;
            }
        }
        /// <summary>
        /// 七位
        /// </summary>
        public int E
        {
            get
            {
                return (rawData[HelloFields.OptionsPostion] & 0x02) >> 1;//1为E-Bit; 0x0000 0010 >> 1
            }
        }
        /// <summary>
        /// 八位
        /// </summary>
        public int MT
        {
            get
            {
                // The lowest bit needs no shift after masking.
                return (rawData[HelloFields.OptionsPostion] & 0x01);
            }

        }


     

        /// <summary>
        /// RouterPriority
        /// </summary>
        public byte RouterPriority
        {
            get
            {
                // This is plain indexing at offset 7, so an array of 7 bytes or fewer throws
                // IndexOutOfRangeException here.
                return rawData[HelloFields.RouterPriorityPostion];
            }
        }

        /// <summary>
        /// RouterDeadInterval
        /// </summary>
        public int RouterDeadInterval
        {
            get
            {
                // Uses the same Skip(offset, count) overload as HelloInterval, but converts the
                // result to a signed 32-bit int.
                return rawData
                    .Skip(HelloFields.RouterDeadIntervalPostion, HelloFields.RouterDeadInterval)
                    .ToInt32();
            }
        }

        /// <summary>
        /// Designatend Router IP
        /// </summary>
        public IPAddress DesignatendRouterIP
        {
            get
            {

                return rawData.Skip(HelloFields.DesignatendRouterIPPostion).ToIpAddress();

            }
        }

        /// <summary>
        /// BackDesignatendRouterIP
        /// </summary>
        public IPAddress BackDesignatendRouterIP
        {
            get
            {

                return rawData.Skip(HelloFields.BackDesignatendRouterIPPostion).ToIpAddress();

            }
        }

        /// <summary>
        /// ActiveNeighborList
        /// </summary>
        public List<IPAddress> ActiveNeighborList
        {
            get
            {
                // A new list is built and the bytes are rescanned on every access.
                List<IPAddress> activeNeighborList = new List<IPAddress>();

                // Neighbors follow the fixed 20-byte part, stepping 4 bytes per address while more
                // than i + 1 bytes exist. With 28 bytes it reads at 20 and 24, then stops at 28;
                // with 20 bytes the list is empty.
                int i = 20;

                while (rawData.Length > i+1)
                {
                    activeNeighborList.Add(rawData.Skip(i).ToIpAddress());
                    i= i+4;
                }

                return activeNeighborList;

            }
        }


        /// <summary>
        /// 打印信息
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {

            StringBuilder builder = new StringBuilder();
            // Values are written one per line without labels, from the network mask through the
            // BDR, followed by a heading and one line per neighbor.
            builder.AppendLine("Hello Packet:");
            builder.AppendLine(NetworkMask.ToString());
            builder.AppendLine(HelloInterval.ToString());
            // X2 gives two uppercase hex digits, so a byte with only E set prints as 0x02.
            builder.AppendLine("0x"+Options.ToString("X2"));
            builder.AppendLine(RouterPriority.ToString());
            builder.AppendLine(RouterDeadInterval.ToString());
            builder.AppendLine(DesignatendRouterIP.ToString());
            builder.AppendLine(BackDesignatendRouterIP.ToString());
            builder.AppendLine("Active neighbor list：");
            foreach (IPAddress item in ActiveNeighborList)
            {
                builder.AppendLine(item.ToString());
            }

            return builder.ToString();
        }

    }


}
