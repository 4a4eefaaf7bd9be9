/*
 * Builds the protocol tree for one captured frame. Each layer that PacketDotNet decoded becomes a
 * top-level TreeNode whose children are its header fields, and every node's Tag is a SelectText
 * holding the byte range that node covers in the raw frame. Trace walks the packet chain from the
 * outermost layer inward, keeping a running frame offset o so that all field ranges are absolute.
 * It then hands the bytes still inside the IP packet to Application, which builds DNS, RIP,
 * text-command or plain-data nodes. When a node is selected, HightLightDrawText.SelectData reads
 * that Tag and highlights the same bytes in the hex editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.language;
using NetAnalyzer.ZalnetecProtocol;
using NetAnalyzer.ZalnetecProtocol.DNS;
using PacketDotNet;
using SharpPcap;

namespace NetAnalyzer.Core
{
    /// <summary>
    /// 协议分析树：PacketDotNet解析各层，应用层由ZalnetecProtocol解析；节点Tag为SelectText（字节位置）
    /// </summary>
    public partial class PacketTracer
    {
        /// <summary>
        /// Language texts for every label; Trace puts in a default LanguageMode when this is null,
        /// so it may be left unset.
        /// </summary>
        public LanguageMode l;
        TreeView tree;

        //选中节点的高亮由调用方通过highLight.SelectData完成
        public PacketTracer(TreeView tree, HightLightDrawText highLight, LanguageMode l)
        {
            this.tree = tree;
            this.l = l;
        }

        /// <summary>
        /// Appends the nodes from Trace to the tree's top level; nodes already in the tree are not
        /// removed.
        /// </summary>
        public void GetProtcolTree(RawCapture raw)
        {
            tree.Nodes.AddRange(Trace(raw));
        }

        internal TreeNode[] Trace(RawCapture raw)
        {
            //语言文件不存在时使用默认文本
            if (l == null) l = new LanguageMode();
            var nodes = new List<TreeNode>();
            byte[] d = raw.Data;
            // The frame node spans every byte; Time and LinkLayerType get a zero length, so
            // SelectData highlights nothing for them.
            Layer(nodes, $"{l.Frame}: {d.Length} {l.Bytes}", 0, d.Length,
                (l.Time, raw.Timeval.Date.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss.ffffff"), 0, 0),
                (l.Length, d.Length, 0, d.Length),
                (l.LinkLayerType, raw.LinkLayerType, 0, 0));
            // When Parse returns null, Link decodes the link layer itself and may set p through
            // ref; its return value becomes the offset where the next layer starts.
            Packet p = PacketCaptureManager.Parse(raw);
            int o = 0;
            if (p == null) o = Link(nodes, raw.LinkLayerType, d, ref p);
            // Each pass adds one layer node, then moves o past that header and whatever Payload
            // reports, so the field offsets below are relative to o. Example: Ethernet 14 + IPv4
            // 20 + TCP 20 leaves o at 54 if Payload adds nothing.
            for (Packet q = p; q != null; q = q.PayloadPacket)
            {
                //DHCP在应用层由017的DhcpFields解析
                if (q is DhcpV4Packet) break;
                // Header length in bytes; the default branch may replace it with the length that
                // Layers returns.
                int hl = q.HeaderData.Length;
                switch (q)
                {
                    // EtherType values above 1500 mark Ethernet II; a value of 1500 or less is an
                    // 802.3 length field, so those frames fall to the default branch.
                    case EthernetPacket e when (int)e.Type > 1500:
                        Layer(nodes, l.EthernetII, o, hl, (l.Destination, e.DestinationHardwareAddress, 0, 6), (l.Source, e.SourceHardwareAddress, 6, 6), (l.Type, e.Type, 12, 2));
                        break;
                    case ArpPacket a:
                        // The layer node's Tag is replaced by a SelectText that also carries the
                        // hardware and protocol address sizes; the field offsets here are fixed
                        // for 6-byte hardware and 4-byte protocol addresses.
                        Layer(nodes, l.ARP, o, hl, (l.HardwareType, a.HardwareAddressType, 0, 2), (l.ProtocolType, a.ProtocolAddressType, 2, 2),
                            (l.HardwareSize, a.HardwareAddressLength, 4, 1), (l.ProtocolSize, a.ProtocolAddressLength, 5, 1), (l.Operation, a.Operation, 6, 2),
                            (l.SenderHardwareAddress, a.SenderHardwareAddress, 8, 6), (l.SenderProtocolAddress, a.SenderProtocolAddress, 14, 4),
                            (l.TargetHardwareAddress, a.TargetHardwareAddress, 18, 6), (l.TargetProtocolAddress, a.TargetProtocolAddress, 24, 4))
                            .Tag = new SelectText(o, hl, a.HardwareAddressLength, a.ProtocolAddressLength);
                        break;
                    case IPv4Packet v4:
                        // HeaderLength counts 32-bit words, so 5 is shown as 20. Version and
                        // HeaderLength share byte 0, and Flags and FragmentOffset share bytes 6–7,
                        // so their ranges overlap.
                        Layer(nodes, l.IPv4, o, hl, (l.Version, v4.Version, 0, 1), (l.HeaderLength, v4.HeaderLength * 4, 0, 1), (l.DifferentiatedServices, v4.TypeOfService, 1, 1),
                            (l.TotalLength, v4.TotalLength, 2, 2), (l.Identification, v4.Id, 4, 2), (l.Flags, v4.FragmentFlags, 6, 1), (l.FragmentOffset, v4.FragmentOffset, 6, 2),
                            (l.TimeToLive, v4.TimeToLive, 8, 1), (l.Protocol, v4.Protocol, 9, 1), (l.HeaderChecksum, Checksum(v4.Checksum, v4.ValidIPChecksum), 10, 2),
                            (l.Source, v4.SourceAddress, 12, 4), (l.Destination, v4.DestinationAddress, 16, 4));
                        break;
                    case IPv6Packet v6:
                        // Version, TrafficClass and FlowLabel all lie in the first 4 bytes, so
                        // their highlighted ranges overlap.
                        Layer(nodes, l.IPv6, o, hl, (l.Version, v6.Version, 0, 1), (l.TrafficClass, v6.TrafficClass, 0, 2), (l.FlowLabel, v6.FlowLabel, 1, 3),
                            (l.PayloadLength, v6.PayloadLength, 4, 2), (l.NextHeader, v6.NextHeader, 6, 1), (l.HopLimit, v6.HopLimit, 7, 1),
                            (l.Source, v6.SourceAddress, 8, 16), (l.Destination, v6.DestinationAddress, 24, 16));
                        break;
                    case TcpPacket t:
                        // DataOffset is in 32-bit words (5 → 20 bytes); Flags shows the raw byte
                        // in hex followed by the flag names from TcpFlags.
                        Layer(nodes, l.TCP, o, hl, (l.SourcePort, t.SourcePort, 0, 2), (l.DestinationPort, t.DestinationPort, 2, 2), (l.SequenceNumber, t.SequenceNumber, 4, 4),
                            (l.AcknowledgmentNumber, t.AcknowledgmentNumber, 8, 4), (l.DataOffset, t.DataOffset * 4, 12, 1), (l.Flags, $"0x{t.Flags:X2} [{PacketCaptureManager.TcpFlags(t)}]", 13, 1),
                            (l.WindowSize, t.WindowSize, 14, 2), (l.Checksum, Checksum(t.Checksum, t.ValidTcpChecksum), 16, 2), (l.UrgentPointer, t.UrgentPointer, 18, 2));
                        break;
                    case UdpPacket u:
                        // A UDP checksum of 0 means the sender supplied none, so it is shown as
                        // correct without being verified.
                        Layer(nodes, l.UDP, o, hl, (l.SourcePort, u.SourcePort, 0, 2), (l.DestinationPort, u.DestinationPort, 2, 2), (l.Length, u.Length, 4, 2),
                            (l.Checksum, Checksum(u.Checksum, u.Checksum == 0 || u.ValidUdpChecksum), 6, 2));
                        break;
                    case IcmpV6Packet i6:
                        Layer(nodes, l.ICMPv6, o, hl, (l.Type, i6.Type, 0, 1), (l.Code, i6.Code, 1, 1), (l.Checksum, $"0x{i6.Checksum:X4}", 2, 2));
                        break;
                    default:
                        // Layers builds the nodes for any other packet type and returns the header
                        // length that o advances by.
                        hl = Layers(nodes, q, d, o, hl);
                        break;
                }
                o += hl;
                o += Payload(nodes, q, d, o);
            }
            //应用层数据只在IP长度之内（传输层载荷，或没有传输层时其余的字节）
            var ipLayer = p?.Extract<IPPacket>();
            // appEnd is where the IP packet ends in the frame, or 0 when there is no IP layer, in
            // which case no application node is added.
            int appEnd = ipLayer == null ? 0 : IpEnd(ipLayer, d);
            // Only the bytes from o up to appEnd reach Application; if o has already reached
            // appEnd, nothing is added.
            if (o < appEnd) Application(nodes, p, d.Skip(o).Take(appEnd - o).ToArray(), o);
            return nodes.ToArray();
        }

        //IP包在帧中的结束位置：其后的以太网填充不属于IP数据
        static int IpEnd(IPPacket ip, byte[] d) => Math.Min(d.Length, ip.HeaderSegment.Offset + ip.TotalLength);

        /// <summary>
        /// Four hex digits followed by the localized Correct or ErrorPakcet text, e.g. 0x1A2B plus
        /// the mark in brackets.
        /// </summary>
        string Checksum(ushort value, bool valid) => $"0x{value:X4} [{(valid ? l.Correct : l.ErrorPakcet)}]";

        /// <summary>
        /// Adds one layer node with a child per field. A child's range is o plus the field's
        /// offset, so tuple offsets are relative to the layer start. Returns the node so callers
        /// can replace its Tag or add more children.
        /// </summary>
        TreeNode Layer(List<TreeNode> nodes, string title, int o, int len, params (string name, object value, int offset, int length)[] fields)
        {
            TreeNode n = Node(title, o, len);
            // Trailing colons and spaces are trimmed from the label, so localized texts that
            // already end in ':' don't print it twice.
            foreach (var f in fields) n.Nodes.Add(Node(f.name.TrimEnd(':', ' ') + ": " + f.value, o + f.offset, f.length));
            nodes.Add(n);
            return n;
        }

        static TreeNode Node(string text, int o, int len) => new TreeNode(text) { Tag = new SelectText(o, len) };

        //应用层（数据部分，不含以太网填充）
        void Application(List<TreeNode> nodes, Packet p, byte[] d, int o)
        {
            // name selects the parser below; a null name falls through every test to the plain
            // data node.
            string name = PacketCaptureManager.AppName(p);
            var t = p?.Extract<TransportPacket>();
            TreeNode mango = null;
            // When the transport layer has a non-empty payload, that payload replaces d and
            // PacketTracerExtension.Trace is tried first; a non-null node from it is used as is,
            // and the built-in parsers are skipped.
            byte[] payload = AppData(t);
            if (payload?.Length > 0)
            {
                d = payload;
                mango = PacketTracerExtension.Trace(t is TcpPacket ? TraceType.Tcp : TraceType.Udp, t.SourcePort, t.DestinationPort, d, o);
            }
            if (mango != null)
            {
                nodes.Add(mango);
                return;
            }
            try
            {
                // App handles some protocols itself and returns true once it has added their
                // nodes.
                if (App(nodes, name, t, d, o)) return;
                // The 12-byte DNS header holds the ID, the flags and the four record counts as
                // big-endian 16-bit values at offsets 0, 2, 4, 6, 8 and 10.
                if (name == "DNS" && p.Extract<UdpPacket>() != null && d.Length >= 12)
                {
                    // Reads a big-endian 16-bit value: bytes 0x00 0x02 at index 4 give 2
                    // questions.
                    Func<int, int> u16 = i => d[i] << 8 | d[i + 1];
                    var queries = new List<DnsQuery>();
                    int pos = 12;
                    // Questions are parsed back to back from offset 12, each advancing pos by its
                    // own length; the answer, authority and additional records start where the
                    // last question ends.
                    for (int i = 0; i < u16(4); i++)
                    {
                        queries.Add(DnsQuery.CreatQuery(d, pos));
                        pos += queries[i].Length;
                    }
                    var answers = DnsResponse.CreatResponse(d, pos, u16(6), u16(8), u16(10));
                    // Bit 0x80 of byte 2 is the QR bit: 0 for a query, 1 for a response.
                    TreeNode n = Layer(nodes, l.DNS, o, d.Length, (l.TransactionID, $"0x{u16(0):X4}", 0, 2),
                        (l.Flags, $"0x{u16(2):X4} [{((d[2] & 0x80) == 0 ? l.MessageIsQuery : l.MessageIsResponse)}]", 2, 2),
                        (l.Questions, u16(4), 4, 2), (l.AnswerRRs, u16(6), 6, 2), (l.AuthorityRRs, u16(8), 8, 2), (l.AdditionalRRs, u16(10), 10, 2));
                    // The Tag also carries the first question (null if there are none) and the
                    // parsed records.
                    n.Tag = new SelectText(o, d.Length, queries.FirstOrDefault(), answers);
                    // pos restarts at 12 to place each question's child node at the same offsets
                    // used while parsing.
                    pos = 12;
                    foreach (DnsQuery q in queries)
                    {
                        n.Nodes.Add(Node($"{q.name}: {l.Type} {q.DnsType}, {l.Class} {q.DnsClass}", o + pos, q.Length));
                        pos += q.Length;
                    }
                    foreach (DnsResponse r in answers)
                        n.Nodes.Add(Node($"{r.name}: {l.Type} {r.dnsType}, {l.Class} {r.dnsClass}, {l.TTL} {r.TTL}, {r.rescData}", o + r.Postion, r.length));
                }
                else if (name == "RIP")
                {
                    var rip = new RipPacket(d);
                    // RIP puts Command in byte 0 and Version in byte 1 of its 4-byte header.
                    TreeNode n = Layer(nodes, l.RIP, o, d.Length, (l.Command, rip.Command, 0, 1), (l.Version, rip.Version, 1, 1));
                    n.Tag = new SelectText(o, d.Length, rip.RouterItem);
                    int pos = 4; //路由项在4字节头之后，每项20字节
                    // A null RouterItem list yields no entry nodes; entry k covers o+4+20k up to
                    // o+24+20k.
                    foreach (RipRouterItem r in rip.RouterItem ?? new List<RipRouterItem>())
                    {
                        n.Nodes.Add(Node($"{r.IPaddress}/{r.NetMask}  {l.NextHops}: {r.NextHop}  {l.Metric}: {r.Metric}", o + pos, 20));
                        pos += 20;
                    }
                }
                else if (name != null && name != "DNS")
                {
                    //文本命令行协议
                    List<CommandTypeHead> lines = new ApplicationCommandPacket(d).CreatHeadList();
                    // The layer title is the LanguageMode field whose name equals name, read by
                    // reflection; if no such field exists, the exception is caught below and an
                    // error-data node is added instead.
                    TreeNode n = Layer(nodes, typeof(LanguageMode).GetField(name).GetValue(l) as string, o, d.Length);
                    n.Tag = new SelectText(o, d.Length, lines);
                    // Each command line, with trailing whitespace trimmed, becomes a child
                    // covering its own Postion and Length within the data.
                    foreach (CommandTypeHead c in lines) n.Nodes.Add(Node(c.Content.TrimEnd(), o + c.Postion, c.Length));
                }
                else Layer(nodes, $"{l.Data}: {d.Length} {l.Bytes}", o, d.Length);
            }
            catch (Exception)
            {
                // Any exception while parsing adds one error-data node over the same bytes.
                Layer(nodes, $"{l.ErrorData}: {d.Length} {l.Bytes}", o, d.Length);
            }
        }
    }

    /// <summary>
    /// 选中分析树节点时高亮16进制中的对应字节
    /// </summary>
    public class HightLightDrawText
    {
        /// <summary>
        /// Set by the caller; SelectData does nothing while it is null.
        /// </summary>
        public HexEditor Hex;

        public void SelectData(TreeNode node)
        {
            // Only nodes with a positive-length range that ends inside the editor's data are
            // highlighted; e.g. start 54 with length 20 needs a DataLength of at least 74.
            if (Hex != null && node?.Tag is SelectText s && s.Length > 0 && s.StartPostion + s.Length <= Hex.DataLength)
                Hex.SelectDataByLength(s.StartPostion, s.Length);
        }
    }
}
