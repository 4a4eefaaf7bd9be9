/*
 * Reuses the OSPF header reader for OSPFv3 byte arrays but replaces how the body is found and
 * parsed. InstanceID reads offset 14, and DeputyHeaderData starts at offset 16 instead of 24. Each
 * Get... method parses that body into its OSPFv3 counterpart when Type matches and caches it in a
 * field separate from the base caches. The methods hide the base ones with new rather than
 * overriding them, so calls made through an OSPFPacket reference, including the base ToString,
 * still parse the OSPFv2 way from offset 24.
 */
using System;

using System.Collections.Generic;

using System.Linq;


using System.Runtime.CompilerServices;

using NetAnalyzer.Unitls.Extensions;

using NetAnalyzer.ZalnetecProtocol.OSPFv3;



namespace NetAnalyzer.ZalnetecProtocol

{
    /// <summary>

    /// OSPFv3协议数据包

    /// </summary>

    public class OSPFv3Packet : OSPFPacket

    {

        [MethodImpl(MethodImplOptions.NoInlining)]

        public OSPFv3Packet(byte[] data)

            : base(data)

        {

        }



        /// <summary>

        /// 实例ID，允许一个链路上有多种不同类型的ospf进程

        /// </summary>

        public byte InstanceID

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return rawData[OSPFFields.AuTypePostion]; }

        }



        public new byte[] DeputyHeaderData

        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return rawData.Skip(OSPFFields.AuTypePostion + 2).ToArray(); }

        }

        /// <summary>
        /// The base cache fields are private, so these same-named fields are separate storage, and
        /// a packet can hold results from both versions.
        /// </summary>
        private OSPFv3.HelloPacket _helloPacket;

        [MethodImpl(MethodImplOptions.NoInlining)]

        public new NetAnalyzer.ZalnetecProtocol.OSPFv3.HelloPacket GethelloPacket()

        {

            if (this._helloPacket == null)

            {

                if (this.Type == OSPFType.Hello)

                {

                    this._helloPacket = new OSPFv3.HelloPacket(DeputyHeaderData);

                }

            }

            return this._helloPacket;

        }

        private OSPFv3.DB_DescriptionPacket _DBDescriptionPacket = null;

        [MethodImpl(MethodImplOptions.NoInlining)]

        public new NetAnalyzer.ZalnetecProtocol.OSPFv3.DB_DescriptionPacket GetDBDescriptionPacket()

        {

            if (this._DBDescriptionPacket == null)

            {

                if (this.Type == OSPFType.DatabaseDescription)

                {

                    this._DBDescriptionPacket = new OSPFv3.DB_DescriptionPacket(DeputyHeaderData);

                }

            }

            return this._DBDescriptionPacket;

        }

        private List<OSPFv3.LS_RequestPacket> _ls_RequestList = null;

        /// <summary>
        /// Named differently from the base GetLSRequestPacketList, so that base method can still be
        /// called here and parses the body from offset 24.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public List<NetAnalyzer.ZalnetecProtocol.OSPFv3.LS_RequestPacket> GetLs_RequestList()

        {

            if (this._ls_RequestList == null)

            {

                if (this.Type == OSPFType.LinkStateRequest)

                {

                    this._ls_RequestList = OSPFv3.LS_RequestPacket.CreatRequestList(DeputyHeaderData);

                }

            }

            return this._ls_RequestList;

        }

        private OSPFv3.LS_UpdatePacket _LSUpdate = null;

        [MethodImpl(MethodImplOptions.NoInlining)]

        public new NetAnalyzer.ZalnetecProtocol.OSPFv3.LS_UpdatePacket GetLSUpdate()

        {

            if (this._LSUpdate == null)

            {

                if (this.Type == OSPFType.LinkStateUpdate)

                {

                    this._LSUpdate = new OSPFv3.LS_UpdatePacket(DeputyHeaderData);

                }

            }

            return this._LSUpdate;

        }

        private List<OSPFv3.LS_AcknowledgePacketPacket> _lSAcknowlegedList = null;

        [MethodImpl(MethodImplOptions.NoInlining)]

        public List<NetAnalyzer.ZalnetecProtocol.OSPFv3.LS_AcknowledgePacketPacket> GetLS_AckList()

        {

            if (this._lSAcknowlegedList == null)

            {

                if (this.Type == OSPFType.LinkStateAcknowledgment)

                {

                    // Like GetLs_RequestList, this method does not hide the base
                    // GetLSAcknowlegedPacket; a static factory builds the acknowledgment list from
                    // the offset-16 body.
                    this._lSAcknowlegedList = OSPFv3.LS_AcknowledgePacketPacket.CreatOspfv3LSA(DeputyHeaderData);

                }

            }

            return this._lSAcknowlegedList;

        }

    }

}
