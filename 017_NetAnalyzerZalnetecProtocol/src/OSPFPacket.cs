/*
 * Decodes an OSPF common header from a byte array and passes the body to a sub-packet parser
 * chosen by the type byte. OSPFFields adds field widths into offsets: version 0, type 1, length 2,
 * router ID 4, area 8, checksum 12, AuType 14, authentication 16, body 24. Header properties are
 * decoded again on every read. Each Get... method parses DeputyHeaderData into its OSPF sub-packet
 * only when Type matches, caches the result, and returns null otherwise. ToString lists the header
 * and, for Hello packets, the parsed hello body.
 */
using System;

using System.Collections.Generic;
using System.Diagnostics;

using System.Linq;

using System.Net;

using System.Text;

using System.Runtime.CompilerServices;

using NetAnalyzer.Unitls.Extensions;

using NetAnalyzer.ZalnetecProtocol.OSPF;



namespace NetAnalyzer.ZalnetecProtocol

{

    public struct OSPFFields

    {

        public static readonly int Version = 1;

        public static readonly int Type = 1;

        public static readonly int Length = 2;

        public static readonly int RouterIP = 4;

        public static readonly int AreaID = 4;

        public static readonly int Checksum = 2;

        public static readonly int AuType = 2;

        public static readonly int Authentication = 8;

        /// <summary>
        /// Each position is the previous position plus the previous width, e.g. RouterIP at 2 + 2 =
        /// 4 and the body at 16 + 8 = 24; static initializers run in textual order, so each line
        /// must stay below its inputs.
        /// </summary>
        public static readonly int VersionPostion = 0;

        public static readonly int TypePostion = Version + VersionPostion;

        public static readonly int LengthPostion = Type + TypePostion;

        public static readonly int RouterIPPostion = Length + LengthPostion;

        public static readonly int AreaIDPostion = RouterIP + RouterIPPostion;

        public static readonly int ChecksumPostion = AreaID + AreaIDPostion;

        public static readonly int AuTypePostion = Checksum + ChecksumPostion;

        public static readonly int AuthenticationPostion = AuType + AuTypePostion;

        public static readonly int NextHeaderPostion = Authentication + AuthenticationPostion;

    }



    /// <summary>

    /// OSPF(Open Shortest Path First)

    /// 链路状态路由选择协议,距离矢量路由选择协议的升级版

    /// NSFnet 管理infomation for routing decisions 选择最佳的路由路径

    /// OSPF 使用Dijstra最短路径算法，而IGRP 使用Bellman-Ford 算法 在于错误环路消除方法上不同

    /// OSPF 支持点对点、按需连接、NBMA、广播网络

    /// </summary>

    public class OSPFPacket

    {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private byte[] _rawData = null;

        public byte[] rawData

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return this._rawData; }

            [MethodImpl(MethodImplOptions.NoInlining)]

            set { this._rawData = value; }

        }



        [MethodImpl(MethodImplOptions.NoInlining)]

        public OSPFPacket(byte[] data)

        {

            // Keeps the caller's array as it is; OSPFv3Packet reuses this constructor and the same
            // stored array.
            this.rawData = data;

        }



        /// <summary>

        /// OSPF版本号

        /// </summary>

        public byte Version

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return rawData[0]; }

        }



        /// <summary>

        /// OSPF数据包类型

        /// </summary>

        public NetAnalyzer.ZalnetecProtocol.OSPFType Type

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return (OSPFType)rawData[1]; }

        }

        /// <summary>

        /// 标识OSPF数据包的长度，包括OSFP数据包头部

        /// </summary>

        public ushort Length

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return (rawData.Skip(OSPFFields.LengthPostion).Take(OSPFFields.Length).ToArray().ToUShortEx(NetworkOrder.Host)); }

        }

        /// <summary>

        /// 指示原始发送OSPF 数据的OSPF 路由器的ID 

        /// </summary>

        public IPAddress RouterIP

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return IPAddress.Parse(rawData.Skip(OSPFFields.RouterIPPostion).Take(OSPFFields.RouterIP).Select(v => v.ToString()).Aggregate((v0, v1) => v0 + "." + v1)); }

        }

        /// <summary>

        /// 标识发送数据包所属的OSPF区域

        /// </summary>

        public string AreaID

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return (rawData.Skip(OSPFFields.AreaIDPostion).Take(OSPFFields.AreaID).Select(v => v.ToString()).Aggregate((v0, v1) => v0 + "." + v1)); }

        }

        /// <summary>

        /// 整个OSPF数据包部分的校验和

        /// </summary>

        public ushort Checksum

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return (rawData.Skip(OSPFFields.ChecksumPostion).Take(OSPFFields.Checksum).ToArray().ToUShortEx(NetworkOrder.Host)); }

        }

        public OSPFAuType AuType

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return (OSPFAuType)(rawData.Skip(OSPFFields.AuTypePostion).Take(OSPFFields.AuType).ToArray().ToUShortEx(NetworkOrder.Host)); }

        }

        public string Authentication

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return ("0x" + rawData.Skip(OSPFFields.AuthenticationPostion).Take(OSPFFields.Authentication).ToArray().ToHexString(string.Empty)); }

        }

        /// <summary>

        /// 获取OSPF负载数据部分

        ///</summary>

        public byte[] DeputyHeaderData

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return rawData.Skip(OSPFFields.NextHeaderPostion).ToArray(); }

        }

        /// <summary>
        /// Each cache field stays null while Type does not match, so every call checks Type again
        /// and returns null.
        /// </summary>
        private NetAnalyzer.ZalnetecProtocol.OSPF.HelloPacket _helloPacket;

        [MethodImpl(MethodImplOptions.NoInlining)]

        public NetAnalyzer.ZalnetecProtocol.OSPF.HelloPacket GethelloPacket()

        {

            if (this._helloPacket == null)

            {

                if (this.Type == OSPFType.Hello)

                {

                    this._helloPacket = new OSPF.HelloPacket(DeputyHeaderData);

                }

            }

            return this._helloPacket;

        }

        private NetAnalyzer.ZalnetecProtocol.OSPF.DB_DescriptionPacket _DBDescriptionPacket = null;

        [MethodImpl(MethodImplOptions.NoInlining)]

        public NetAnalyzer.ZalnetecProtocol.OSPF.DB_DescriptionPacket GetDBDescriptionPacket()

        {

            if (this._DBDescriptionPacket == null)

            {

                if (this.Type == OSPFType.DatabaseDescription)

                {

                    this._DBDescriptionPacket = new OSPF.DB_DescriptionPacket(DeputyHeaderData);

                }

            }

            return this._DBDescriptionPacket;

        }

        private List<LS_RequestPacket> _lSRequestPacketList = null;

        [MethodImpl(MethodImplOptions.NoInlining)]

        public List<NetAnalyzer.ZalnetecProtocol.OSPF.LS_RequestPacket> GetLSRequestPacketList()

        {

            if (this._lSRequestPacketList == null)

            {

                if (this.Type == OSPFType.LinkStateRequest)

                {

                    // A static factory builds the whole list of requests from the body in one
                    // call; the list is cached like the single-object results.
                    this._lSRequestPacketList = OSPF.LS_RequestPacket.CreatLSRequestPacket(DeputyHeaderData);

                }

            }

            return this._lSRequestPacketList;

        }

        private OSPF.LS_UpdatePacket _LSUpdate = null;

        [MethodImpl(MethodImplOptions.NoInlining)]

        public NetAnalyzer.ZalnetecProtocol.OSPF.LS_UpdatePacket GetLSUpdate()

        {

            if (this._LSUpdate == null)

            {

                if (this.Type == OSPFType.LinkStateUpdate)

                {

                    this._LSUpdate = new OSPF.LS_UpdatePacket(DeputyHeaderData);

                }

            }

            return this._LSUpdate;

        }

        private OSPF.LS_AcknowledgePacket _lSAcknowlegedPacket = null;

        [MethodImpl(MethodImplOptions.NoInlining)]

        public NetAnalyzer.ZalnetecProtocol.OSPF.LS_AcknowledgePacket GetLSAcknowlegedPacket()

        {

            if (this._lSAcknowlegedPacket == null)

            {

                if (this.Type == OSPFType.LinkStateAcknowledgment)

                {

                    this._lSAcknowlegedPacket = new OSPF.LS_AcknowledgePacket(DeputyHeaderData);

                }

            }

            return this._lSAcknowlegedPacket;

        }



        /// <summary>
        /// Prints version, type, router ID, area and checksum in hex, one per line. Length, AuType
        /// and the authentication bytes are not included, and the hello body is added only when
        /// GethelloPacket returns a packet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public override string ToString()

        {

            StringBuilder sb = new StringBuilder();

            sb.AppendLine(Version.ToString());

            sb.AppendLine(Type.ToString());

            sb.AppendLine(RouterIP.ToString());

            sb.AppendLine(AreaID);

            sb.AppendLine("0x" + Checksum.ToString("x2"));

            sb.AppendLine("Authentication:");

            // GethelloPacket is not virtual, so this call always runs the OSPFPacket version, even
            // on an OSPFv3Packet.
            var helloPacket = GethelloPacket();

            if (helloPacket != null)

            {

                sb.AppendLine(helloPacket.ToString());

            }

            return (sb.ToString());

        }

    }

}
