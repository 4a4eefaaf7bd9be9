/*
 * Decodes an IPX header straight from a captured byte array. IPXFields holds each field's width in
 * bytes and derives each start offset by adding the widths before it, so the header is 30 bytes
 * long. The offsets are: checksum 0, length 2, transport control 4, type 5, destination network,
 * node and socket 6, 10 and 16, source 18, 22 and 28, payload 30. IPXPacket keeps the array it is
 * given and decodes every property again on each read. Multi-byte fields are sliced into new
 * arrays with LINQ Skip/Take. Nothing is cached or length-checked.
 */
using System;

using System.Diagnostics;

using System.Linq;


using System.Runtime.CompilerServices;

using NetAnalyzer.Unitls.Extensions;



namespace NetAnalyzer.ZalnetecProtocol

{
    /// <summary>

    /// IPX数据包字段长度与位置

    /// </summary>

    public struct IPXFields

    {

        /// <summary>
        /// Field widths in bytes, in wire order; the position fields below are built from them.
        /// </summary>
        public static readonly int Checksum = 2;

        public static readonly int PacketLength = 2;

        public static readonly int TransportControl = 1;

        public static readonly int IPXType = 1;

        public static readonly int DestinationNetwork = 4;

        public static readonly int DestinationNode = 6;

        public static readonly int DestinationSocket = 2;

        public static readonly int SourceNetwork = 4;

        public static readonly int SourceNode = 6;

        public static readonly int SourceSocket = 2;



        /// <summary>
        /// C# runs static initializers in textual order, so each position must stay below the
        /// fields it adds up; a field moved above its inputs would read 0.
        /// </summary>
        public static readonly int ChecksumPostion = 0;

        public static readonly int PacketLengthPostion = ChecksumPostion + Checksum;

        public static readonly int TransportControlPostion = PacketLengthPostion + PacketLength;

        public static readonly int IPXTypePostion = TransportControlPostion + TransportControl;

        public static readonly int DestinationNetworkPostion = IPXTypePostion + IPXType;

        public static readonly int DestinationNodePostion = DestinationNetworkPostion + DestinationNetwork;

        public static readonly int DestinationSocketPostion = DestinationNodePostion + DestinationNode;

        public static readonly int SourceNetworkPostion = DestinationSocketPostion + DestinationSocket;

        public static readonly int SourceNodePostion = SourceNetworkPostion + SourceNetwork;

        public static readonly int SourceSocketPostion = SourceNodePostion + SourceNode;

        public static readonly int PayloadPostion = SourceSocketPostion + SourceSocket;



        /// <summary>
        /// Same value as PayloadPostion: 28 + 2 = 30.
        /// </summary>
        public static readonly int PacketHeadLength = SourceSocketPostion + SourceSocket;

    }



    /// <summary>

    /// IPX(交换数据包协议)数据包

    /// 是运行在Data Link层上最简易的面向无连接协议

    /// </summary>

    public class IPXPacket

    {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private byte[] _rawData = null;



        /// <summary>
        /// The getters read this array each time they are called, so assigning a new array here
        /// changes every later field value.
        /// </summary>
        public byte[] rawData

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return this._rawData; }

            [MethodImpl(MethodImplOptions.NoInlining)]

            set { this._rawData = value; }

        }



        [MethodImpl(MethodImplOptions.NoInlining)]

        public IPXPacket(

            byte[] data)

        {

            // Keeps the caller's array reference without copying it or checking its length.
            this.rawData = data;

        }



        /// <summary>

        /// IPX数据包头部长度

        /// </summary>

        public int PacketHeadLength

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return IPXFields.PacketHeadLength; }

        }



        /// <summary>

        /// 整个IPX数据包部分的校验和

        /// </summary>

        public UInt16 Checksum

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get

            {

                // Takes bytes 0–1 and converts them with ToUShortEx using NetworkOrder.Host;
                // PacketLength and both socket fields are built the same way.
                return (rawData.Skip(IPXFields.ChecksumPostion).Take(IPXFields.Checksum).ToArray().ToUShortEx(NetworkOrder.Host));

            }

        }

        /// <summary>

        /// IPX数据包长度,从IPX数据包头部开始到数据尾部

        /// </summary>

        public UInt16 PacketLength

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get

            {

                return (rawData.Skip(IPXFields.PacketLengthPostion).Take(IPXFields.PacketLength).ToArray().ToUShortEx(NetworkOrder.Host));

            }

        }

        /// <summary>

        /// 路由器通过此字段进行数据包的寿命控制，每穿过一个地址，该字段递增1；当计数达到15时，路由器会将此数据包丢弃

        /// </summary>

        public byte TransportControl

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get

            {

                // Direct indexing, so an array shorter than 5 bytes throws
                // IndexOutOfRangeException here, and a null array throws NullReferenceException.
                return rawData[IPXFields.TransportControlPostion];

            }

        }

        /// <summary>

        /// IPX数据包类型,主要确定是哪种网络应用程序

        /// </summary>

        public NetAnalyzer.ZalnetecProtocol.IPXType IPXType

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get

            {

                // The byte at offset 5 is cast to the enum, and a value with no named member still
                // casts without error.
                return (NetAnalyzer.ZalnetecProtocol.IPXType)rawData[IPXFields.IPXTypePostion];

            }

        }

        /// <summary>

        /// 目的网络号

        /// </summary>

        public byte[] DestinationNetwork

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get

            {

                // Returns a new 4-byte array on every call, so changing it leaves rawData
                // untouched; on a short array Take gives fewer bytes.
                return (rawData.Skip(IPXFields.DestinationNetworkPostion).Take(IPXFields.DestinationNetwork).ToArray());

            }

        }

        /// <summary>

        /// 目的ID号

        /// </summary>

        public byte[] DestinationNode

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get

            {

                return (rawData.Skip(IPXFields.DestinationNodePostion).Take(IPXFields.DestinationNode).ToArray());

            }

        }

        /// <summary>

        /// 目的端套接字

        /// 套接部分用于到达特定网络应用程序的工作站，如：sap 服务  nlsp 服务等待

        /// </summary>

        public IPXSocket DestinationSocket

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get

            {

                // Bytes 16–17 are converted to a ushort, then cast to IPXSocket.
                return (IPXSocket)(rawData.Skip(IPXFields.DestinationSocketPostion).Take(IPXFields.DestinationSocket).ToArray().ToUShortEx(NetworkOrder.Host));

            }

        }

        /// <summary>

        /// 源网络号

        /// </summary>

        public byte[] SourceNetwork

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get

            {

                return (rawData.Skip(IPXFields.SourceNetworkPostion).Take(IPXFields.SourceNetwork).ToArray());

            }

        }

        /// <summary>

        /// 源地址ID号

        /// </summary>

        public byte[] SourceNode

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get

            {

                return (rawData.Skip(IPXFields.SourceNodePostion).Take(IPXFields.SourceNode).ToArray());

            }

        }

        /// <summary>

        /// 源端套接字

        /// 套接部分用于到达特定网络应用程序的工作站，如：sap 服务  nlsp 服务等待

        /// </summary>

        public IPXSocket SourceSocket

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get

            {

                return (IPXSocket)(rawData.Skip(IPXFields.SourceSocketPostion).Take(IPXFields.SourceSocket).ToArray().ToUShortEx(NetworkOrder.Host));

            }

        }

        /// <summary>

        /// IPX负载数据

        /// </summary>

        public byte[] PayloadData

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return rawData.Skip(IPXFields.PayloadPostion).ToArray(); }

        }

    }

}
