/*
 * Builds the link and network layer part of PacketTracer's tree. Settle walks PacketDotNet's
 * lazily parsed layer chain and re-parses GRE payloads with ZalnetecProtocol's header length. When
 * a layer's payload fails to parse or runs past the captured bytes, Settle sets that payload to
 * plain bytes through the PayloadPacketOrData field, so later walks do not throw. Layers renders
 * PacketDotNet layers, and Payload takes layers where PacketDotNet left only bytes, dispatching
 * through Ether, Llc, Ppp and Ip to ZalnetecProtocol decoders. When that chain ends in a protocol
 * PacketDotNet parses, the packet returned in next is settled and spliced under the layer so the
 * walk continues. The methods return the bytes consumed from o, and Error turns a failure into one
 * node over the rest of the frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows.Forms;
using NetAnalyzer.ZalnetecProtocol;
using NetAnalyzer.ZalnetecProtocol.ICMPv4;
using PacketDotNet;
using PacketDotNet.Ieee80211;
using PacketDotNet.Lldp;
using PacketDotNet.Utils;
using SharpPcap;

namespace NetAnalyzer.Core
{
    /// <summary>
    /// 链路层与网络层：PacketDotNet解析的协议取其字段；PacketDotNet只给出负载字节的，按以太网类型、LLC SAP、
    /// PPP协议、IP协议号交给ZalnetecProtocol，其后又是PacketDotNet解析的协议时接回PacketDotNet的分层
    /// </summary>
    public partial class PacketTracer
    {
        //PacketDotNet各层的负载（延迟解析）
        static readonly FieldInfo payloadField = typeof(Packet).GetField("PayloadPacketOrData", BindingFlags.Instance | BindingFlags.NonPublic);

        #region PacketDotNet的分层
        /// <summary>
        /// 逐层解析：PacketDotNet解析某层负载出错（如"OSPFv3 is not supported yet"、截断的包）时，该层负载留作字节；
        /// GRE的负载按ZalnetecProtocol的头部长度解析（PacketDotNet不计GREv0的偏移字段与GREv1的确认号）
        /// </summary>
        internal static Packet Settle(Packet p)
        {
            // A packet whose own header already runs past the captured bytes is rejected with null
            // instead of being walked.
            if (p != null && Beyond(p.HeaderSegment)) return null;
            // Each pass either moves down one layer or ends the walk after turning the rest into
            // bytes.
            for (Packet q = p; q != null;)
            {
                ByteArraySegment h = q.HeaderSegment;
                try
                {
                    if (q is GrePacket)
                    {
                        // GRE is re-read with ZalnetecProtocol from the header start. GreLength
                        // decides where its payload begins, and EtherPacket re-parses that payload
                        // from the GRE protocol type. For a type EtherPacket does not map, next is
                        // null and the payload stays as bytes.
                        var g = new GREv0Packet(h.Bytes.Skip(h.Offset).ToArray());
                        var rest = new ByteArraySegment(h.Bytes, h.Offset, GreLength(g)).NextSegment();
                        SetPayload(q, EtherPacket((ushort)g.Protocol, rest), rest);
                    }
                    //截断的包：下一层的头部或本层的负载超出数据时，PacketDotNet到读取字段时才出错
                    if (Beyond(q.PayloadPacket?.HeaderSegment ?? q.PayloadDataSegment)) throw new IndexOutOfRangeException();
                    q = q.PayloadPacket;
                }
                catch (Exception)
                {
                    // Everything after this layer's header becomes plain payload bytes, cut to end
                    // at the array's end. Example: a rest segment starting at 54 in a 120-byte
                    // array that claims 100 bytes is cut to 66.
                    ByteArraySegment rest = h.NextSegment();
                    rest.Length = Math.Min(rest.Length, rest.Bytes.Length - rest.Offset);
                    SetPayload(q, null, rest);
                    // Layers below a failed one are not parsed; the caller sees them only as this
                    // payload's bytes.
                    q = null;
                }
            }
            return p;
        }

        /// <summary>
        /// True only for a non-null segment that ends past its backing array.
        /// </summary>
        static bool Beyond(ByteArraySegment s) => s != null && s.Offset + s.Length > s.Bytes.Length;

        //把q的负载换成另行解析的包，或留作字节
        static void SetPayload(Packet q, Packet next, ByteArraySegment bytes)
        {
            // The payload is wrapped in a LazySlim that returns the prepared value, so
            // PacketDotNet's getter hands back this packet or these bytes instead of parsing
            // again. Setting ParentPacket makes the spliced layer point back to q.
            var v = new PacketOrByteArraySegment { ByteArraySegment = bytes };
            if (next != null)
            {
                v.Packet = next;
                next.ParentPacket = q;
            }
            payloadField.SetValue(q, new LazySlim<PacketOrByteArraySegment>(() => v));
        }

        //PacketDotNet解析的以太网类型
        static Packet EtherPacket(ushort type, ByteArraySegment b)
        {
            // Only the types listed here go back to PacketDotNet. Any other value returns null,
            // which callers treat as no PacketDotNet layer following.
            switch ((EthernetProtocolType)type)
            {
                case EthernetProtocolType.IPv4: return new IPv4Packet(b);
                case EthernetProtocolType.IPv6: return new IPv6Packet(b);
                case EthernetProtocolType.ARP: return new ArpPacket(b);
                case EthernetProtocolType.VLAN: return new Ieee8021QPacket(b);
                case (EthernetProtocolType)0x6558: return new EthernetPacket(b); //透明以太网桥接：GRE承载的以太网帧
                default: return null;
            }
        }

        /// <summary>
        /// Trace的switch未列出的PacketDotNet分层，返回该层长度
        /// </summary>
        int Layers(List<TreeNode> nodes, Packet q, byte[] d, int o, int hl)
        {
            // hl is the layer length from the caller and is returned for every case except OSPF
            // and GRE, which report the lengths they computed. If reading any field throws, the
            // layer becomes an error node covering the rest of the frame, and that length is
            // returned.
            try
            {
                switch (q)
                {
                    case EthernetPacket e: //类型字段不大于1500时为长度：IEEE 802.3，负载以FF FF开头的是Novell原始帧
                        // The raw-frame check reads the two bytes right after the 14-byte header,
                        // and only when both exist in d.
                        Layer(nodes, d.Length > o + 15 && d[o + 14] == 0xFF && d[o + 15] == 0xFF ? l.EthernetRaw : l.IEEE802_3, o, hl,
                            (l.Destination, e.DestinationHardwareAddress, 0, 6), (l.Source, e.SourceHardwareAddress, 6, 6), (l.Length, (int)e.Type, 12, 2));
                        break;
                    case Ieee8021QPacket v:
                        Layer(nodes, l.IEEE802_1Q, o, hl, (l.Priority, v.PriorityControlPoint, 0, 1), (l.CFI, v.CanonicalFormatIndicator, 0, 1), (l.VLanId, v.VlanIdentifier, 0, 2), (l.Type, v.Type, 2, 2));
                        break;
                    case WakeOnLanPacket w:
                        // Offsets follow the magic packet layout: 6 sync bytes, then the target
                        // MAC repeated 16 times (96 bytes) from offset 6, then the optional
                        // password from offset 102.
                        Layer(nodes, l.WakeOnLan, o, hl, (l.SyncStream, Hex(w.HeaderData.Take(6).ToArray()), 0, 6), (l.MAC, w.DestinationAddress, 6, 96), (l.Password, Hex(w.Password ?? new byte[0]), 102, w.Password?.Length ?? 0));
                        break;
                    case LldpPacket lldp:
                        TreeNode n = Layer(nodes, l.LLDP, o, hl);
                        // TLVs lie back to back, so each child starts where the previous one's
                        // TotalLength ends.
                        int pos = o;
                        foreach (Tlv t in lldp)
                        {
                            n.Nodes.Add(Node($"{t.Type}: {t}", pos, t.TotalLength));
                            pos += t.TotalLength;
                        }
                        break;
                    case PppoePacket pe:
                        // The length Pppoe returns is not used here; this case reports hl like the
                        // others.
                        Pppoe(nodes, l.PPPoE, pe, o);
                        break;
                    case PppPacket pp:
                        Layer(nodes, l.PPP, o, hl, (l.Protocol, (PPPProType)(ushort)pp.Protocol, 0, 2));
                        break;
                    case LinuxSllPacket s:
                        Layer(nodes, l.SLL, o, hl, (l.Type, s.Type, 0, 2), (l.LinkLayerAddressType, s.LinkLayerAddressType, 2, 2), (l.LinkLayerAddressLength, s.LinkLayerAddressLength, 4, 2),
                            (l.Address, Hex(s.LinkLayerAddress), 6, s.LinkLayerAddressLength), (l.Protocol, s.EthernetProtocolType, 14, 2)).Tag = new SelectText(o, hl, s.LinkLayerAddressLength);
                        break;
                    case NullPacket loop:
                        Layer(nodes, l.Loopback, o, hl, (l.Family, loop.Protocol, 0, 4));
                        break;
                    case MacFrame m:
                        FrameControlField f = m.FrameControl;
                        Layer(nodes, l.MacFrme, o, hl, (l.FrameControlFiled, $"0x{f.Field:X4}", 0, 2), (l.Type, f.Type, 0, 1), (l.SubType, f.SubType, 0, 1),
                            (l.ToDS, f.ToDS, 1, 1), (l.FromDS, f.FromDS, 1, 1), (l.MoreFragments, f.MoreFragments, 1, 1), (l.Retry, f.Retry, 1, 1), (l.PowerManagement, f.PowerManagement, 1, 1),
                            (l.MoreData, f.MoreData, 1, 1), (l.Wep, f.Protected, 1, 1), (l.Order, f.Order, 1, 1));
                        break;
                    case LogicalLinkControl llc:
                        Layer(nodes, l.LLC, o, hl, (l.DSAP, (LlcSapType)llc.Dsap, 0, 1), (l.SSAP, (LlcSapType)llc.Ssap, 1, 1), (l.Control, $"0x{llc.Control:X2}", 2, 1),
                            (l.OrgCode, $"0x{llc.OrganizationCode:X6}", 3, 3), (l.Type, llc.Type, 6, 2));
                        break;
                    case IcmpV4Packet i4:
                        Icmp(nodes, i4, o, hl);
                        break;
                    case IgmpV2Packet g:
                        Igmp(nodes, g, o);
                        break;
                    case OspfV2Packet ospf:
                        // OSPF returns its packet length and GRE its computed header length, in
                        // place of hl.
                        return Ospf(nodes, ospf, o);
                    case GrePacket _:
                        return Gre(nodes, d, o);
                    default:
                        // Unlisted layer types still get a node, titled by the class name without
                        // "Packet": UdpPacket becomes "Udp".
                        Layer(nodes, q.GetType().Name.Replace("Packet", ""), o, hl);
                        break;
                }
                return hl;
            }
            catch (Exception)
            {
                return Error(nodes, q.GetType().Name.Replace("Packet", ""), d, o);
            }
        }

        /// <summary>
        /// PacketDotNet只给出负载字节的一层，按其以太网类型、LLC、PPP协议、IP协议号交给ZalnetecProtocol，返回所解析的长度；
        /// 其后是PacketDotNet解析的协议时接在q之后。直接就是PacketDotNet解析的协议时，是PacketDotNet解析出错（截断的包）
        /// </summary>
        int Payload(List<TreeNode> nodes, Packet q, byte[] d, int o)
        {
            // Nothing is decoded when o is at or past the end, or when PacketDotNet already parsed
            // a payload packet for q.
            if (o >= d.Length || q.PayloadPacket != null) return 0;
            Packet next = null;
            int n;
            switch (q)
            {
                // With a type value of 1500 or less the payload goes to Llc; larger values are
                // dispatched as Ethernet types through Ether.
                case EthernetPacket e when (int)e.Type <= 1500: n = Llc(nodes, d, o, ref next); break;
                case EthernetPacket e: n = Ether(nodes, (ushort)e.Type, d, o, ref next); break;
                case Ieee8021QPacket v: n = Ether(nodes, (ushort)v.Type, d, o, ref next); break;
                case LinuxSllPacket s: n = Ether(nodes, (ushort)s.EthernetProtocolType, d, o, ref next); break;
                case DataDataFrame df when !df.FrameControl.Protected: n = Llc(nodes, d, o, ref next); break; //802.11数据帧的LLC（QoS数据帧由PacketDotNet解析）
                case GrePacket g: n = Ether(nodes, (ushort)g.Protocol, d, o, ref next); break;
                case PppPacket pp: n = Ppp(nodes, (ushort)pp.Protocol, d, o, ref next); break;
                // Non-first fragments carry no upper-layer header, so their bytes are left
                // undecoded for both IPv4 and IPv6.
                case IPv4Packet v4 when v4.FragmentOffset > 0: return 0;
                case IPv6Packet v6 when v6.ExtensionHeaders.OfType<IPv6FragmentationExtensionHeader>().Any(f => f.FragmentOffset > 0): return 0;
                // Bytes past IpEnd(ip, d) are dropped before decoding, so the upper layer sees d
                // only up to that index.
                case IPPacket ip: n = Ip(nodes, (byte)ip.Protocol, d.Take(IpEnd(ip, d)).ToArray(), o, ref next); break;
                default: return 0;
            }
            // next is set only when the decoded chain ends in a protocol PacketDotNet handles.
            if (next == null) return n;
            // n == 0 with a next packet means q's payload was itself a PacketDotNet protocol that
            // PacketDotNet failed to parse, so it is shown as an error. Otherwise next is settled
            // and spliced under q with no byte segment, and the main walk resumes there. Example:
            // IP carrying GRE carrying IPv4 returns the GRE header length together with the inner
            // IPv4 packet.
            if (n == 0) return Error(nodes, next.GetType().Name.Replace("Packet", ""), d, o);
            SetPayload(q, Settle(next), null);
            return n;
        }

        //PacketDotNet不解析的链路层：Cisco HDLC（其后SLARP，或按以太网类型）
        int Link(List<TreeNode> nodes, LinkLayers link, byte[] d, ref Packet p)
        {
            // Only LinkLayers.CiscoHdlc is handled; any other link type returns 0. On success p
            // receives the settled PacketDotNet layer that follows, if any.
            if (link != LinkLayers.CiscoHdlc) return 0;
            string title = l.CiscoHDLC;
            int o = 0;
            try
            {
                // The 4-byte header holds address, control, and a big-endian protocol in bytes 2
                // and 3. Protocol 0x8035 is decoded as SLARP, and any other value as an Ethernet
                // type.
                ushort type = (ushort)(d[2] << 8 | d[3]);
                Layer(nodes, title, 0, 4, (l.Address, $"0x{d[0]:X2}", 0, 1), (l.Control, $"0x{d[1]:X2}", 1, 1), (l.Protocol, $"0x{type:X4}", 2, 2));
                o = 4;
                if (type != 0x8035)
                {
                    int n = Ether(nodes, type, d, o, ref p);
                    p = Settle(p);
                    return o + n;
                }
                title = l.CiscoSLARP;
                var s = new CiscoSLARPPacket(d.Skip(o).ToArray());
                // Bytes 4 and 8 hold sequence numbers in a keepalive, and address and mask
                // otherwise, so the field pair is chosen by packet type.
                bool keep = s.PacketType == CiscoSlarpOpCode.LineKeepalive;
                Layer(nodes, title, o, s.PacketHeadLength, (l.Type, s.PacketType, 0, 4),
                    keep ? (l.OutgoingSequenceNumber, s.OutgoingSequenceNumber, 4, 4) : (l.Address, (object)s.Address, 4, 4),
                    keep ? (l.ReturnedSequenceNumber, s.ReturnedSequenceNumber, 8, 4) : (l.NetworkMask, (object)s.Mask, 8, 4));
                return o + s.PacketHeadLength;
            }
            catch (Exception)
            {
                // o is 0 when the HDLC header itself failed and 4 when the part after it failed.
                // The error node therefore starts at the failing layer, and the return value still
                // reaches the end of d.
                return o + Error(nodes, title, d, o);
            }
        }

        //截断的包：该层显示为错误节点，其后的字节不再解析
        int Error(List<TreeNode> nodes, string title, byte[] d, int o)
        {
            // Returns the byte count to the end of d, so a caller adding it to its offset lands at
            // the end of the frame and decodes nothing more.
            Layer(nodes, $"{title}: {l.ErrorData}: {d.Length - o} {l.Bytes}", o, d.Length - o);
            return d.Length - o;
        }

        /// <summary>
        /// A PacketDotNet segment over d from o to the end, used wherever a PacketDotNet packet is
        /// built.
        /// </summary>
        static ByteArraySegment Segment(byte[] d, int o) => new ByteArraySegment(d, o, d.Length - o);
        #endregion

        #region 按协议号交给ZalnetecProtocol
        //以太网类型（EthernetProtocolType）
        int Ether(List<TreeNode> nodes, ushort type, byte[] d, int o, ref Packet next)
        {
            // b holds the layer's bytes from o for the ZalnetecProtocol parsers. Returns the bytes
            // decoded here; 0 with next set hands control back to PacketDotNet.
            byte[] b = d.Skip(o).ToArray();
            try
            {
                switch ((EthernetProtocolType)type)
                {
                    case EthernetProtocolType.RARP: return Arp(nodes, l.RARP, new RARPPacket(b), o);
                    case EthernetProtocolType.AARP: return Arp(nodes, l.AARP, new AARPPacket(b), o);
                    case EthernetProtocolType.IPX: return Ipx(nodes, d, o);
                    case EthernetProtocolType.PPPoEDiscovery: return Pppoe(nodes, l.PPPoED, new PppoePacket(Segment(d, o)), o);
                    case EthernetProtocolType.PPP: //GREv1(PPTP)承载的PPP，可带地址与控制字段FF 03
                        // ac is 2 when the bytes start with the FF 03 address and control pair and
                        // 0 otherwise. The PPP header is parsed after them, and hl covers both.
                        int ac = b[0] == 0xFF && b[1] == 0x03 ? 2 : 0;
                        var ppp = new PPPPacket(b.Skip(ac).ToArray());
                        int hl = ac + ppp.HeadLength;
                        var f = new List<(string, object, int, int)>();
                        if (ac > 0) f.AddRange(new (string, object, int, int)[] { (l.Address, "0xFF", 0, 1), (l.Control, "0x03", 1, 1) });
                        f.Add((l.Protocol, ppp.Protocol, ac, ppp.HeadLength));
                        Layer(nodes, l.PPP, o, hl, f.ToArray());
                        // The PPP header length is added to whatever the following protocol
                        // decodes, which may in turn set next.
                        return hl + Ppp(nodes, (ushort)ppp.Protocol, d, o + hl, ref next);
                    default:
                        // Any other type is offered to PacketDotNet, and 0 is returned whether or
                        // not EtherPacket recognised it.
                        next = EtherPacket(type, Segment(d, o));
                        return 0;
                }
            }
            catch (Exception)
            {
                // The error node is titled with the Ethernet type's enum name and covers the rest
                // of d.
                return Error(nodes, ((EthernetProtocolType)type).ToString(), d, o);
            }
        }

        //IEEE 802.3的负载：LLC（DSAP为SNAP时为SNAP，Netware时其后为IPX），Novell原始帧直接是IPX
        int Llc(List<TreeNode> nodes, byte[] d, int o, ref Packet next)
        {
            try
            {
                // Two leading FF bytes mean a raw IPX frame with no LLC header, so IPX starts
                // right at o.
                if (d[o] == 0xFF && d[o + 1] == 0xFF) return Ipx(nodes, d, o);
                var c = new LLCPacket(d.Skip(o).ToArray());
                // With a SNAP DSAP, the SNAP header is shown in place of a plain LLC one, and its
                // EtherType dispatches the rest through Ether.
                if (c.DSAP == LlcSapType.SNAP)
                {
                    var s = new SNAPPacket(c.rawData);
                    Layer(nodes, l.EthernetSNAP, o, s.PacketHeadLength, (l.DSAP, s.DSAP, 0, 1), (l.SSAP, s.SSAP, 1, 1), (l.Control, $"0x{s.Control:X2}", 2, 1),
                        (l.OrgCode, Hex(s.OrgCode), 3, 3), (l.Type, s.EtherType, 6, 2));
                    return s.PacketHeadLength + Ether(nodes, (ushort)s.EtherType, d, o + s.PacketHeadLength, ref next);
                }
                Layer(nodes, l.LLC, o, c.PacketHeadLength, (l.DSAP, c.DSAP, 0, 1), (l.SSAP, c.SSAP, 1, 1), (l.Control, $"0x{c.Control:X2}", 2, 1));
                // LlcSapType.Netware is followed by IPX. For other DSAPs only the LLC header
                // length is returned, and the rest stays undecoded.
                return c.PacketHeadLength + (c.DSAP == LlcSapType.Netware ? Ipx(nodes, d, o + c.PacketHeadLength) : 0);
            }
            catch (Exception)
            {
                return Error(nodes, l.LLC, d, o);
            }
        }

        //PPP协议（PPPProType）：IP交回PacketDotNet，控制协议由ZalnetecProtocol解析
        int Ppp(List<TreeNode> nodes, ushort type, byte[] d, int o, ref Packet next)
        {
            byte[] b = d.Skip(o).ToArray();
            try
            {
                switch ((PPPProType)type)
                {
                    // IPv4 and IPv6 go back to PacketDotNet through next with 0 bytes decoded
                    // here. Unlisted protocols return 0 with next left null.
                    case PPPProType.IPv4: next = new IPv4Packet(Segment(d, o)); return 0;
                    case PPPProType.IPv6: next = new IPv6Packet(Segment(d, o)); return 0;
                    case PPPProType.LCP: return Control(nodes, l.LCP, new RawPppPayloadPacketPacket(b), null, o, null);
                    case PPPProType.ECP: return Control(nodes, l.ECP, new RawPppPayloadPacketPacket(b), null, o, null);
                    case PPPProType.CHAP:
                        var chap = new ChapPacket(b);
                        return Control(nodes, l.Chap, chap, chap.CodeType, o, null);
                    case PPPProType.IPCP:
                        var ipcp = new IpcpPacket(b);
                        // IPCP options with 4 data bytes are shown as an IP address, and others in
                        // hex.
                        return Control(nodes, l.Ipcp, ipcp, ipcp.CodeType, o, x =>
                        {
                            var c = new NetAnalyzer.ZalnetecProtocol.IPCP.IpcpConfigurePacket(x);
                            return (c.Option, c.PayloadData.Length == 4 ? new IPAddress(c.PayloadData).ToString() : Hex(c.PayloadData));
                        });
                    case PPPProType.IPv6CP:
                        var ipv6cp = new Ipv6cpPacket(b);
                        return Control(nodes, l.Ipcpv6, ipv6cp, ipv6cp.CodeType, o, x =>
                        {
                            var c = new NetAnalyzer.ZalnetecProtocol.IPv6CP.Ipv6cpConfigurePacket(x);
                            return (c.Option, Hex(c.PayloadData));
                        });
                    case PPPProType.CCP:
                        var ccp = new CCPPacket(b);
                        return Control(nodes, l.CCP, ccp, ccp.CodeType, o, x =>
                        {
                            var c = new NetAnalyzer.ZalnetecProtocol.CCP.CcpConfigurePacket(x);
                            return (c.Option, Hex(c.PayloadData));
                        });
                    case PPPProType.BVCP:
                        var bvcp = new BVCPPacket(b);
                        return Control(nodes, l.BVCP, bvcp, bvcp.CodeType, o, x =>
                        {
                            var c = new NetAnalyzer.ZalnetecProtocol.BVCP.BVCPConfigurePacket(x);
                            return (c.Option, Hex(c.PayloadData));
                        });
                    default:
                        return 0;
                }
            }
            catch (Exception)
            {
                return Error(nodes, ((PPPProType)type).ToString(), d, o);
            }
        }

        /// <summary>
        /// PPP控制协议：代码、标识、长度；配置报文（代码1-4）的各选项由该协议的选项类读取
        /// </summary>
        int Control(List<TreeNode> nodes, string title, RawPppPayloadPacketPacket c, object code, int o, Func<byte[], (object option, string value)> option)
        {
            // The layer covers the smaller of the declared length and PacketHeadLength. Options
            // are read from offset 4 only for codes 1 to 4 and only when an option reader is
            // given; each option starts with a type byte and a length byte that counts both.
            int len = Math.Min(c.Length, c.PacketHeadLength);
            TreeNode n = Layer(nodes, title, o, len, (l.Code, code ?? c.Code, 0, 1), (l.Identifier, c.Identifier, 1, 1), (l.Length, c.Length, 2, 2));
            // The walk stops at the layer's end, when a type and length pair would not fit, or
            // when an option's length is below 2, which would otherwise leave pos stuck. Example:
            // an option at 4 with length 6 covers bytes 4 to 9, and the next starts at 10.
            for (int pos = 4; option != null && c.Code >= 1 && c.Code <= 4 && pos + 2 <= len && c.rawData[pos + 1] >= 2; pos += c.rawData[pos + 1])
            {
                var v = option(c.rawData.Skip(pos).Take(c.rawData[pos + 1]).ToArray());
                n.Nodes.Add(Node($"{l.OptionType} {v.option}: {v.value}", o + pos, c.rawData[pos + 1]));
            }
            return len;
        }

        //IP协议号（IPType）
        int Ip(List<TreeNode> nodes, byte type, byte[] d, int o, ref Packet next)
        {
            byte[] b = d.Skip(o).ToArray();
            try
            {
                switch ((IPType)type)
                {
                    // TCP, UDP, ICMP and ICMPv6 are handed to PacketDotNet through next, while
                    // IGMP is decoded here directly.
                    case IPType.TCP: next = new TcpPacket(Segment(d, o)); return 0;
                    case IPType.UDP: next = new UdpPacket(Segment(d, o)); return 0;
                    case IPType.ICMP: next = new IcmpV4Packet(Segment(d, o)); return 0;
                    case IPType.ICMPV6: next = new IcmpV6Packet(Segment(d, o)); return 0;
                    case IPType.IGMP: return Igmp(nodes, new IgmpV2Packet(Segment(d, o)), o);
                    case IPType.GRE:
                        int gl = Gre(nodes, d, o);
                        // The GRE header is shown first, then its protocol type is dispatched
                        // through Ether from the end of that header.
                        return gl + Ether(nodes, (ushort)new GREPacket(b).Protocol, d, o + gl, ref next);
                    case IPType.AH:
                        var ah = new AhPacket(b);
                        Layer(nodes, l.AH, o, ah.Length, (l.NextHeader, ah.NextHeader, 0, 1), (l.PayloadLength, ah.Length, 1, 1), (l.SPI, "0x" + ah.SecurityParametersIndex, 4, 4),
                            (l.SequenceNumber, ah.SequenceNumber, 8, 4), (l.ICV, ah.ICV, 12, ah.Length - 12));
                        // AH covers ah.Length bytes, then its next header is dispatched again
                        // through Ip. AH followed by TCP therefore yields the AH node plus a TCP
                        // packet in next.
                        return ah.Length + Ip(nodes, (byte)ah.NextHeader, d, o + ah.Length, ref next);
                    case IPType.ESP:
                        var esp = new ESPPacket(b);
                        // Only SPI and sequence number are shown; the rest is left undecoded.
                        Layer(nodes, l.ESP, o, 8, (l.ESPSPI, esp.EspSpi, 0, 4), (l.ESPSequence, esp.EspSequenceNumber, 4, 4));
                        return 8;
                    case IPType.OSPF: //OSPFv2由PacketDotNet解析，到这里是其解析出错（截断的包）
                        // OSPF reaching this point is decoded only when the version byte is 3;
                        // other versions throw and become an error node. The bytes are limited to
                        // the big-endian packet length in bytes 2 and 3.
                        if (b[0] != 3) throw new NotSupportedException();
                        return Ospfv3(nodes, new OSPFv3Packet(b.Take(b[2] << 8 | b[3]).ToArray()), o);
                    case IPType.EGP:
                        var egp = new EGPPacket(b);
                        Layer(nodes, l.EGP, o, EGPFields.PayloadPostion, (l.Version, egp.Version, 0, 1), (l.Type, egp.Type, 1, 1), (l.Code, egp.Code, 2, 1), (l.Status, egp.Status, 3, 1),
                            (l.Checksum, $"0x{egp.Checksum:X4}", 4, 2), (l.AutonomousSystem, egp.AutonomousSystem, 6, 2), (l.SequenceNumber, egp.Sequence, 8, 2));
                        return EGPFields.PayloadPostion;
                    case IPType.GGP:
                        var ggp = new GGPPacket(b);
                        Layer(nodes, l.GGP, o, GGPFields.PayloadPostion, (l.GatewayType, ggp.GatewayType, 0, 1), (l.SequenceNumber, ggp.SequenceNumber, 2, 2));
                        return GGPFields.PayloadPostion;
                    case IPType.CBT:
                        var cbt = new CbtPacket(b);
                        Layer(nodes, l.Cbt, o, CbtFields.PayloadPostion, (l.Version, cbt.Version, 0, 1), (l.Type, cbt.CBTType, 0, 1), (l.AddressLength, cbt.AddressLength, 1, 1), (l.Checksum, $"0x{cbt.Checksum:X4}", 2, 2));
                        return CbtFields.PayloadPostion;
                    case IPType.PIM:
                        var pim = new PIMPacket(b);
                        Layer(nodes, l.PIM, o, pim.PacketHeadLength, (l.Version, pim.Version, 0, 1), (l.Type, pim.PimType, 0, 1), (l.Checksum, $"0x{pim.Checksum:X4}", 2, 2));
                        return pim.PacketHeadLength;
                    case IPType.PGM:
                        var pgm = new PGMPacket(b);
                        Layer(nodes, l.PGM, o, pgm.PacketHeadLength, (l.SourcePort, pgm.SourcePort, 0, 2), (l.DestinationPort, pgm.DestinationPort, 2, 2), (l.Version, pgm.Version, 4, 1), (l.Type, pgm.PGMType, 4, 1),
                            (l.Options, $"0x{pgm.Options:X2}", 5, 1), (l.Checksum, $"0x{pgm.Checksum:X4}", 6, 2), (l.GlobalSourceID, pgm.GlobalSourceID, 8, 6), (l.TSDULength, pgm.TSDULength, 14, 2));
                        return pgm.PacketHeadLength;
                    case IPType.DCCP:
                        var dccp = new DCCPPacket(b);
                        // x is the extended sequence number bit. With x = 0 the sequence number is
                        // 3 bytes at offset 9 and the acknowledgement 3 bytes at 13; with x = 1
                        // they are 6 bytes at 10 and at 18. The header length is data offset times
                        // 4, capped at the bytes present.
                        int x = dccp.X, hl = Math.Min(b.Length, dccp.DataOffset * 4); //数据偏移含选项
                        var f = new List<(string, object, int, int)> { (l.SourcePort, dccp.SourcePort, 0, 2), (l.DestinationPort, dccp.DestinationPort, 2, 2), (l.DataOffset, dccp.DataOffset * 4, 4, 1),
                            (l.CCVal, dccp.CCVal, 5, 1), (l.ChecksumCoverage, dccp.ChecksumCoverage, 5, 1), (l.Checksum, $"0x{dccp.Checksum:X4}", 6, 2), (l.Type, dccp.DccpType, 8, 1), (l.X, x, 8, 1),
                            (l.SequenceNumber, "0x" + dccp.SequenceNumber, 9 + x, 3 + 3 * x) };
                        if (dccp.isAckPacket) f.Add((l.AcknowledgmentNumber, "0x" + dccp.AcknowledgementNumber, 13 + 5 * x, 3 + 3 * x));
                        Layer(nodes, l.DCCP, o, hl, f.ToArray()).Tag = new SelectText(o, hl, x, dccp.isAckPacket);
                        return hl;
                    case IPType.SCTP:
                        var sctp = new SCTPPacket(b);
                        TreeNode n = Layer(nodes, l.SCTP, o, b.Length, (l.SourcePort, sctp.SourcePort, 0, 2), (l.DestinationPort, sctp.DestinationPort, 2, 2),
                            (l.VerificationTag, $"0x{sctp.VerificationTag:X8}", 4, 4), (l.Checksum, $"0x{sctp.Checksum:X8}", 8, 4));
                        n.Tag = new SelectText(o, b.Length, sctp.ChunkList);
                        int pos = SCTPFields.PayloadPostion;
                        foreach (SctpChunkPacket c in sctp.ChunkList)
                        {
                            n.Nodes.Add(Node($"{l.Chunk}: {c.ChunkType}, {l.Flags} 0x{c.ChunkFlags:X2}, {l.Length} {c.ChunkLength}", o + pos, c.ChunkLength));
                            // Chunks are padded to multiples of 4, so the next one starts at the
                            // length rounded up: a 17-byte chunk moves pos by 20 and a 16-byte
                            // chunk by 16.
                            pos += (c.ChunkLength + 3) & ~3;
                        }
                        // The SCTP node and the returned length cover all remaining bytes, so
                        // nothing after it is decoded.
                        return b.Length;
                    case IPType.UDPLite: //与UDP同格式，长度字段为校验和覆盖长度
                        // PacketDotNet's UdpPacket is used only to read the shared 8-byte header.
                        // Its Length value is shown as checksum coverage, and the packet is not
                        // passed on as next.
                        var lite = new UdpPacket(Segment(d, o));
                        Layer(nodes, l.UDPLite, o, 8, (l.SourcePort, lite.SourcePort, 0, 2), (l.DestinationPort, lite.DestinationPort, 2, 2),
                            (l.ChecksumCoverage, lite.Length, 4, 2), (l.Checksum, $"0x{lite.Checksum:X4}", 6, 2));
                        return 8;
                    default:
                        // Unknown protocol numbers return 0 with next unset, leaving the bytes
                        // undecoded.
                        return 0;
                }
            }
            catch (Exception)
            {
                return Error(nodes, ((IPType)type).ToString(), d, o);
            }
        }
        #endregion

        #region 各协议
        //RARP、AARP与ARP同格式，地址长度取自报文（SelectText带硬件、协议地址长度）
        int Arp(List<TreeNode> nodes, string title, RawArpPacket a, int o)
        {
            // h and p are the hardware and protocol address lengths read from the packet, and the
            // field offsets follow from them: sender hardware at 8, sender protocol at 8+h, target
            // hardware at 8+h+p, target protocol at 8+2h+p. With h=6 and p=4 these are 8, 14, 18
            // and 24. Protocol addresses appear as IP only for IPv4 with length 4, and otherwise
            // in hex.
            int h = a.HardwareAddressLength, p = a.ProtocolAddressLength, len = a.PacketHeadLength;
            Func<byte[], object> addr = x => a.ProtocolType == EthernetProtocolType.IPv4 && p == 4 ? (object)new IPAddress(x) : Hex(x);
            Layer(nodes, title, o, len, (l.HardwareType, a.HardwareType, 0, 2), (l.ProtocolType, a.ProtocolType, 2, 2), (l.HardwareSize, h, 4, 1), (l.ProtocolSize, p, 5, 1),
                (l.Operation, a.Opcode, 6, 2), (l.SenderHardwareAddress, new PhysicalAddress(a.SourceHardwareAddress), 8, h), (l.SenderProtocolAddress, addr(a.SourceProtocolAddress), 8 + h, p),
                (l.TargetHardwareAddress, new PhysicalAddress(a.DestinationHardwareAddress), 8 + h + p, h), (l.TargetProtocolAddress, addr(a.DestinationProtocolAddress), 8 + 2 * h + p, p))
                .Tag = new SelectText(o, len, h, p);
            return len;
        }

        int Ipx(List<TreeNode> nodes, byte[] d, int o)
        {
            var x = new IPXPacket(d.Skip(o).ToArray());
            Layer(nodes, l.IPX, o, x.PacketHeadLength, (l.Checksum, $"0x{x.Checksum:X4}", 0, 2), (l.PacketLength, x.PacketLength, 2, 2), (l.TransportControl, x.TransportControl, 4, 1),
                (l.Type, x.IPXType, 5, 1), (l.DestinationNetwork, Hex(x.DestinationNetwork), 6, 4), (l.DestinationNode, new PhysicalAddress(x.DestinationNode), 10, 6),
                (l.DestinationSocket, x.DestinationSocket, 16, 2), (l.SourceNetwork, Hex(x.SourceNetwork), 18, 4), (l.SourceNode, new PhysicalAddress(x.SourceNode), 22, 6),
                (l.SourceSocket, x.SourceSocket, 28, 2));
            return x.PacketHeadLength;
        }

        //PPPoE会话与发现阶段同一头部（发现阶段的标签留作数据）；代码只占1字节（PacketDotNet的Code读2字节）
        int Pppoe(List<TreeNode> nodes, string title, PppoePacket p, int o)
        {
            // Version and type share byte 0, and the code is read straight from header byte 1. Six
            // bytes are returned whatever the payload length field holds.
            Layer(nodes, title, o, 6, (l.Version, p.Version, 0, 1), (l.Type, p.Type, 0, 1), (l.Code, $"0x{p.HeaderData[1]:X2}", 1, 1), (l.SessionID, $"0x{p.SessionId:X4}", 2, 2), (l.PayloadLength, p.Length, 4, 2));
            return 6;
        }

        //ICMPv4：类型、代码、校验和由PacketDotNet解析，各类报文其后的字段由ZalnetecProtocol的ICMPv4解析
        void Icmp(List<TreeNode> nodes, IcmpV4Packet i, int o, int hl)
        {
            // Type and checksum are always shown, and further fields depend on the first byte.
            // Types 0/8 are echo, 15/16 information, 13/14 timestamp, 3 unreachable (MTU at 6), 5
            // redirect, 12 parameter problem and 9 router advertisement; other types add nothing.
            byte[] b = i.Bytes;
            var f = new List<(string, object, int, int)> { (l.Type, i.TypeCode, 0, 2), (l.Checksum, Checksum(i.Checksum, i.ValidIcmpChecksum), 2, 2) };
            switch (b[0])
            {
                case 0:
                case 8:
                    var echo = icmpv4Echo.CreatEcho(b, 4);
                    f.AddRange(new (string, object, int, int)[] { (l.Identifier, echo.Identifier, 4, 2), (l.SequenceNumber, echo.SequenceNumber, 6, 2) });
                    break;
                case 15:
                case 16:
                    var info = InformationRequestOrReply.Creat(b, 4);
                    f.AddRange(new (string, object, int, int)[] { (l.Identifier, info.Identifier, 4, 2), (l.SequenceNumber, info.SequenceNumber, 6, 2) });
                    break;
                case 13:
                case 14:
                    var t = TimeStamp.Creat(b, 4);
                    f.AddRange(new (string, object, int, int)[] { (l.Identifier, t.Identifier, 4, 2), (l.SequenceNumber, t.SequenceNumber, 6, 2),
                        (l.OriginateTimestamp, t.OriginateTimestamp, 8, 4), (l.ReceiveTimestamp, t.ReceiveTimestamp, 12, 4), (l.TransmitTimestamp, t.TransmitTimestamp, 16, 4) });
                    break;
                case 3:
                    f.Add((l.Next_HopMTU, UnReach.Creat(b, 4).NextHopMTU, 6, 2));
                    break;
                case 5:
                    f.Add((l.IPAddress, Redirect.Creat(b, 4).IPaddress, 4, 4));
                    break;
                case 12:
                    f.Add((l.Pointer, ParameterProblem.Creat(b, 4).Pointer, 4, 1));
                    break;
                case 9:
                    var r = RouterAdvertisement.Creat(b, 4);
                    f.AddRange(new (string, object, int, int)[] { (l.AdvertisementCount, r.AdvertisementCount, 4, 1), (l.AddressEntrySize, r.AddressEntrySize, 5, 1), (l.LifeTime, r.LifeTime, 6, 2) });
                    // Router entries are spaced by the entry size in 32-bit words from offset 8.
                    // With an entry size of 2 they sit at 8, 16 and 24, and each node covers only
                    // the 4 address bytes.
                    f.AddRange(r.RouterAddressList.Select((a, k) => (l.Address, (object)a, 8 + 4 * r.AddressEntrySize * k, 4)));
                    break;
            }
            Layer(nodes, l.ICMPv4, o, hl, f.ToArray());
        }

        //IGMP：PacketDotNet按IGMPv2的8字节格式读取；IGMPv1（成员报告0x12、最大响应时间为0的查询）与RGMP（0xFC-0xFF）同此格式
        int Igmp(List<TreeNode> nodes, IgmpV2Packet g, int o)
        {
            int t = (int)g.Type;
            // && binds tighter than ||, so the title is IGMPv1 for type 0x12, or for type 0x11
            // with a zero maximum response time. A 0x11 query with a non-zero time is shown as
            // IGMPv2, and types 0xFC and above as RGMP.
            Layer(nodes, t >= 0xFC ? l.RGMP : t == 0x12 || t == 0x11 && g.MaxResponseTime == 0 ? l.IGMPv1 : l.IGMPv2, o, 8, (l.Type, g.Type, 0, 1),
                (l.MaxResponseTime, g.MaxResponseTime, 1, 1), (l.Checksum, $"0x{g.Checksum:X4}", 2, 2), (l.GroupAddress, g.GroupAddress, 4, 4));
            return 8;
        }

        //GRE由ZalnetecProtocol解析，返回头部长度
        int Gre(List<TreeNode> nodes, byte[] d, int o)
        {
            var g = new GREv0Packet(d.Skip(o).ToArray());
            // GREv1 adds the acknowledgement-present bit, payload length and call ID. Optional
            // fields are placed relative to the computed header length len.
            bool v1 = g.Version == GREVersion.GREv1;
            // For GREv1, len is the sequence number position plus 4 bytes times (S + A), so it
            // grows by 8 with both present. GREv0 uses the parser's HeadLength.
            int len = GreLength(g);
            Func<int, int> u16 = i => d[o + i] << 8 | d[o + i + 1];
            var f = new List<(string, object, int, int)> { (l.CRKSsAFlagsVersion, $"0x{g.CRKSsAFlagsVersion:X4}", 0, 2), (l.ChecksumPresent, g.C, 0, 1), (l.RoutingPresent, g.R, 0, 1),
                (l.KeyPresent, g.K, 0, 1), (l.SequenceNumberPresent, g.S, 0, 1), (l.StrictSourceRoute, g.s, 0, 1), (l.RecursionControl, g.Recur, 0, 1) };
            if (v1) f.Add((l.AcknowledgmentSequenceNumberPresent, g.A, 1, 1));
            f.AddRange(new (string, object, int, int)[] { (l.Flags, g.Flags, 1, 1), (l.Version, g.Version, 1, 1), (l.Protocol, g.Protocol, 2, 2) });
            if (v1)
            {
                f.AddRange(new (string, object, int, int)[] { (l.PayloadLength, u16(GREv1Fields.PayloadLengthPostion), GREv1Fields.PayloadLengthPostion, 2), (l.CallID, u16(GREv1Fields.CallIDPostion), GREv1Fields.CallIDPostion, 2) });
                // The 32-bit sequence number is joined from two big-endian halves at bytes 8 and
                // 10. The acknowledgement number occupies the last 4 header bytes.
                if (g.S == 1) f.Add((l.SequenceNumber, (uint)(u16(8) << 16 | u16(10)), GREv1Fields.SequenceNumberPostion, 4));
                if (g.A == 1) f.Add((l.AcknowledgmentNumber, (uint)(u16(len - 4) << 16 | u16(len - 2)), len - 4, 4));
            }
            else
            {
                if (g.C == 1) f.Add((l.Checksum, $"0x{g.Checksum:X4}", 4, 2));
                if (g.R == 1) f.Add((l.Offset, g.Offset, 6, 2));
                // Key and sequence sit at the end of the GREv0 header with the sequence last, so
                // the key moves 4 bytes earlier when a sequence number is present.
                if (g.K == 1) f.Add((l.Key, g.Key, len - 4 - 4 * g.S, 4));
                if (g.S == 1) f.Add((l.SequenceNumber, g.SequenceNumber, len - 4, 4));
            }
            Layer(nodes, v1 ? l.GREv1 : l.GREv0, o, len, f.ToArray()).Tag = new SelectText(o, len, g);
            return len;
        }

        //GREv1（RFC 2637）：密钥字段之后可有序号、确认号
        static int GreLength(GREv0Packet g) => g.Version == GREVersion.GREv1 ? GREv1Fields.SequenceNumberPostion + 4 * (g.S + g.A) : g.HeadLength;

        //OSPFv2由PacketDotNet解析，返回报文长度
        int Ospf(List<TreeNode> nodes, OspfV2Packet p, int o)
        {
            // The common 24-byte header comes first. o then moves past it, and len is the body
            // length, PacketLength minus 24.
            Layer(nodes, l.OSPFv2, o, 24, (l.Version, p.Version, 0, 1), (l.MessageType, p.Type, 1, 1), (l.PacketLength, p.PacketLength, 2, 2), (l.RouterID, p.RouterId, 4, 4),
                (l.AreaID, p.AreaId, 8, 4), (l.Checksum, $"0x{p.Checksum:X4}", 12, 2), (l.AuthType, p.AuType, 14, 2), (l.AuthData, $"0x{p.Authentication:X16}", 16, 8));
            o += 24;
            int len = p.PacketLength - 24;
            TreeNode n;
            switch (p)
            {
                case OspfV2HelloPacket h:
                    n = Layer(nodes, l.HelloPacke, o, len, (l.NetworkMask, h.NetworkMask, 0, 4), (l.HelloInterval, h.HelloInterval, 4, 2), (l.Options, $"0x{h.HelloOptions:X2}", 6, 1),
                        (l.RouterPriority, h.RtrPriority, 7, 1), (l.RouterDeadInterval, h.RouterDeadInterval, 8, 4), (l.DesignatedRouter, h.DesignatedRouterId, 12, 4), (l.BackupDesignatedRouter, h.BackupRouterId, 16, 4));
                    // Neighbor IDs follow the 20 fixed Hello bytes, 4 bytes each.
                    for (int i = 0; i < h.NeighborIds.Count; i++) n.Nodes.Add(Node($"{l.ActiveNeighbor}: {h.NeighborIds[i]}", o + 20 + 4 * i, 4));
                    break;
                case OspfV2DatabaseDescriptorPacket db:
                    n = Layer(nodes, l.DatabaseDescription, o, len, (l.InterfaceMTU, db.InterfaceMtu, 0, 2), (l.Options, $"0x{db.DescriptionOptions:X2}", 2, 1),
                        (l.DBDescription, $"0x{db.DescriptionBits:X2}", 3, 1), (l.DDSequence, db.DDSequence, 4, 4));
                    // LSA headers start after the 8 fixed description bytes.
                    Lsas(n, db.Headers, o + 8);
                    break;
                case OspfV2LinkStateRequestPacket r:
                    n = Layer(nodes, l.LinkStateRequest, o, len);
                    // Each request entry is 12 bytes, starting at the body start.
                    for (int i = 0; i < r.Requests.Count; i++)
                        n.Nodes.Add(Node($"{l.LSType} {r.Requests[i].LSType}, {l.LinkStateID} {r.Requests[i].LinkStateID}, {l.AdvertisingRouter} {r.Requests[i].AdvertisingRouter}", o + 12 * i, 12));
                    break;
                case OspfV2LinkStateUpdatePacket u:
                    // The LSAs follow the 4-byte LSA count.
                    Lsas(Layer(nodes, l.LinkStateUpdate, o, len, (l.NumberOfLSAs, u.LsaNumber, 0, 4)), u.Updates, o + 4);
                    break;
                case OspfV2LinkStateAcknowledgmentPacket a:
                    Lsas(Layer(nodes, l.LinkStateAcknowledgment, o, len), a.Acknowledgments, o);
                    break;
            }
            // Returns the declared packet length, not the bytes present or displayed.
            return p.PacketLength;
        }

        /// <summary>
        /// Places each LSA directly after the previous one, using its own byte length.
        /// </summary>
        void Lsas(TreeNode n, IEnumerable<PacketDotNet.Lsa.LinkStateAdvertisement> lsas, int o)
        {
            foreach (var a in lsas)
            {
                n.Nodes.Add(Node($"{l.LSType} {a.Type}, {l.LinkStateID} {a.Id}, {l.AdvertisingRouter} {a.AdvertisingRouter}, {l.LSSequenceNumber} 0x{a.SequenceNumber:X8}", o, a.Bytes.Length));
                o += a.Bytes.Length;
            }
        }

        //OSPFv3由ZalnetecProtocol解析（PacketDotNet不支持），返回报文长度
        int Ospfv3(List<TreeNode> nodes, OSPFv3Packet p, int o)
        {
            // OSPFv3 has a 16-byte common header, and the body offsets below are relative to its
            // end.
            Layer(nodes, l.OSPFv3, o, 16, (l.Version, p.Version, 0, 1), (l.MessageType, p.Type, 1, 1), (l.PacketLength, p.Length, 2, 2), (l.RouterID, p.RouterIP, 4, 4),
                (l.AreaID, p.AreaID, 8, 4), (l.Checksum, $"0x{p.Checksum:X4}", 12, 2), (l.InstanceID, p.InstanceID, 14, 1));
            o += 16;
            int len = p.Length - 16;
            TreeNode n;
            switch (p.Type)
            {
                case OSPFType.Hello:
                    var h = p.GethelloPacket();
                    n = Layer(nodes, l.HelloPacke, o, len, (l.InterfaceID, h.InterfaceID, 0, 4), (l.RouterPriority, h.RouterPriority, 4, 1), (l.Options, Hex(h.Options), 5, 3),
                        (l.HelloInterval, h.HelloInterval, 8, 2), (l.RouterDeadInterval, h.RouterDeadInterval, 10, 2), (l.DesignatedRouter, h.DesignatedRouter, 12, 4),
                        (l.BackupDesignatedRouter, h.BackupDesignatedRouter, 16, 4));
                    // As in OSPFv2, neighbors follow 20 fixed bytes, 4 bytes each.
                    for (int i = 0; i < h.ActiveNeighborList.Count; i++) n.Nodes.Add(Node($"{l.ActiveNeighbor}: {h.ActiveNeighborList[i]}", o + 20 + 4 * i, 4));
                    break;
                case OSPFType.DatabaseDescription:
                    var db = p.GetDBDescriptionPacket();
                    n = Layer(nodes, l.DatabaseDescription, o, len, (l.Options, Hex(db.Options), 1, 3), (l.InterfaceMTU, db.InterfaceMTU, 4, 2),
                        (l.DBDescription, $"0x{db.DBDescription:X2}", 7, 1), (l.DDSequence, db.DDSequence, 8, 4));
                    // Description LSA headers start after 12 fixed bytes.
                    Lsas(n, db.GetLS_AckList(), o + 12);
                    break;
                case OSPFType.LinkStateRequest:
                    n = Layer(nodes, l.LinkStateRequest, o, len);
                    var reqs = p.GetLs_RequestList();
                    for (int i = 0; i < reqs.Count; i++)
                        n.Nodes.Add(Node($"{l.LSType} {reqs[i].LinkStataType}, {l.LinkStateID} {reqs[i].LinkStateID}, {l.AdvertisingRouter} {reqs[i].AdvertisingRouter}", o + 12 * i, 12));
                    break;
                case OSPFType.LinkStateUpdate:
                    // For updates only the LSA count is shown; the LSAs themselves are not listed.
                    Layer(nodes, l.LinkStateUpdate, o, len, (l.NumberOfLSAs, p.GetLSUpdate().NumbarOfLASs, 0, 4));
                    break;
                case OSPFType.LinkStateAcknowledgment:
                    Lsas(Layer(nodes, l.LinkStateAcknowledgment, o, len), p.GetLS_AckList(), o);
                    break;
            }
            return p.Length;
        }

        /// <summary>
        /// OSPFv3 LSA headers are taken as a fixed 20 bytes each, and a null list adds nothing.
        /// </summary>
        void Lsas(TreeNode n, List<NetAnalyzer.ZalnetecProtocol.OSPFv3.LS_AcknowledgePacketPacket> lsas, int o)
        {
            for (int i = 0; i < (lsas?.Count ?? 0); i++)
                n.Nodes.Add(Node($"{l.LSType} {lsas[i].LsType}, {l.LinkStateID} {lsas[i].LinkStataID}, {l.AdvertisingRouter} {lsas[i].AdvertisingRouter}, {l.LSSequenceNumber} 0x{lsas[i].LSSequenceNumber:X8}", o + 20 * i, 20));
        }
        #endregion
    }
}
