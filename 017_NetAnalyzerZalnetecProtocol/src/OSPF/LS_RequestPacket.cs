/*
 * Decodes the 12-byte entries of an OSPF Link State Request. CreatLSRequestPacket cuts the body
 * into 12-byte slices and wraps each slice in an LS_RequestPacket, whose properties read LSType,
 * LinkStateID and AdvertisingRouter at the offsets chained in LS_RequestFields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using NetAnalyzer.Unitls;

//增加2012-12-25：
//为新的头文件格式增加扩展使用的字段Options,增加了函数进行操作说明Options的意义；
namespace NetAnalyzer.ZalnetecProtocol.OSPF
{
    /// <summary>OSPFv2 Link State Request 项 (RFC 2328 A.3.4): LSType 0, LinkStateID 4, AdvertisingRouter 8</summary>
    public struct LS_RequestFields
    {
        /// <summary>
        /// LSType takes a full 4 bytes here, unlike the 1-byte type in an LSA header, so the
        /// offsets come out as 0, 4 and 8, with 12 as PayloadPostion.
        /// </summary>
        public static readonly int LSType = 4;
        public static readonly int LinkStateID = 4;
        public static readonly int AdvertisingRouter = 4;

        public static readonly int LSTypePostion = 0;
        public static readonly int LinkStateIDPostion = LSTypePostion + LSType;
        public static readonly int AdvertisingRouterPostion = LinkStateIDPostion + LinkStateID;
        public static readonly int PayloadPostion = AdvertisingRouterPostion + AdvertisingRouter;
    }

    /// <summary>
    /// Link State Request Packet
    /// </summary>
    public class LS_RequestPacket
    {
        public byte[] rawData { get; set; }

        public LS_RequestPacket(byte[] data)
        {

            rawData = data;
        }

        /// <summary>
        /// LSType
        /// </summary>
        public LSType LSType
        {
            get
            {
                // The 4 bytes are read as an Int32 and then cast to byte, which in an unchecked
                // context keeps only the low 8 bits before the enum cast; an int of 1 and an int
                // of 0x101 both yield LSType value 1.
                return (LSType)(byte)rawData
                    .Skip(LS_RequestFields.LSTypePostion, LS_RequestFields.LSType)
                    .ToInt32();
            }
        }
        /// <summary>
        /// LinkState
        /// </summary>
        public IPAddress LinkStateID
        {
            get
            {
                return rawData.Skip(LS_RequestFields.LinkStateIDPostion).ToIpAddress();
            }
        }
        /// <summary>
        /// 通告路由器ID
        /// </summary>
        public IPAddress AdvertisingRouter
        {
            get
            {
                return rawData.Skip(LS_RequestFields.AdvertisingRouterPostion).ToIpAddress();
            }
        }
        /// <summary>
        /// 头部长度
        /// </summary>
        public int HeadLength
        {
            get
            {
                // Always 12, the fixed entry size, whatever rawData's length is.
                return LS_RequestFields.PayloadPostion;
            }
        }

        /// <summary>
        /// 剩余数据，应该为0
        /// </summary>
        public byte[] PayloadData
        {
            get
            {
                // Returns null when the array holds 12 bytes or fewer, which holds for every full
                // slice from CreatLSRequestPacket.
                if (rawData.Length - LS_RequestFields.PayloadPostion > 0)
                {
                    return rawData
                        .Skip(LS_RequestFields.PayloadPostion)
                        .ToArray();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// 创建报文列表
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<LS_RequestPacket> CreatLSRequestPacket(byte[] data)
        {//按12byte截取，存入集合 
            List<LS_RequestPacket> list = new List<LS_RequestPacket>();
            // Steps through the data 12 bytes at a time, and the last slice may be shorter: a
            // 30-byte body gives slices of 12, 12 and 6. Each slice is copied into its own array.
            for (int i = 0; i < data.Length; i = i + 12)
            {
                LS_RequestPacket ls_reqObj = new LS_RequestPacket(data.Skip(i).Take(12).ToArray());
              
                list.Add(ls_reqObj);
            }
            return list;
        }


    }

}
