/*
 * Decodes application-layer payloads into tree nodes for PacketTracer. App takes a protocol name,
 * the transport packet, the payload d and its offset o in the frame. For each protocol it knows,
 * it calls Layer with field tuples giving label, value, byte offset within the payload and byte
 * length; any other name returns false so the caller can handle it another way. Offsets passed to
 * Layer and Node are absolute: o plus the position inside d. DHCP is decoded by hand from the
 * BOOTP layout and its option list, and DhcpValue formats each option's value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using NetAnalyzer.ZalnetecProtocol;
using NetAnalyzer.ZalnetecProtocol.RIPng;
using PacketDotNet;
using D = NetAnalyzer.ZalnetecProtocol.DhcpFields;
using RtpPacket = NetAnalyzer.ZalnetecProtocol.RtpPacket;

namespace NetAnalyzer.Core
{
    /// <summary>
    /// 应用层：按端口（PacketCaptureManager.appPorts）交给ZalnetecProtocol的解码器
    /// </summary>
    public partial class PacketTracer
    {
        //PacketDotNet把DHCP解析为DhcpV4Packet，此时传输层的PayloadData为空
        internal static byte[] AppData(TransportPacket t) => t?.PayloadData ?? (t?.PayloadPacket as DhcpV4Packet)?.Bytes;

        //RTP没有固定端口：两端都是非知名端口的UDP，版本2，负载类型为RtpPayloadType中有名的一种
        internal static bool IsRtp(TransportPacket t, byte[] d) => t is UdpPacket && t.SourcePort >= 1024 && t.DestinationPort >= 1024
            && d.Length >= 12 && d[0] >> 6 == 2 && Enum.IsDefined(typeof(RtpPayloadType), (byte)(d[1] & 0x7F));

        /// <summary>
        /// Upper-case hex without separators: bytes 12 AB give "0x12AB", and an empty array gives
        /// "0x".
        /// </summary>
        static string Hex(byte[] b) => "0x" + BitConverter.ToString(b).Replace("-", "");

        //生成了协议节点时返回true；文本命令行协议（SIP、NNTP、IMAP……）仍由Application逐行解析
        bool App(List<TreeNode> nodes, string name, TransportPacket t, byte[] d, int o)
        {
            switch (name)
            {
                case "DHCP":
                    Dhcp(nodes, d, o);
                    break;
                case "BGP":
                    //一个TCP段可含多个BGP报文
                    for (int i = 0; i + BgpFields.PayloadPostion <= d.Length;)
                    {
                        // Each message is parsed from its own copy starting at i, so the field
                        // offsets below are relative to that start.
                        var bgp = new BgpPacket(d.Skip(i).ToArray());
                        var f = new List<(string, object, int, int)> { (l.Mark, bgp.Mark, 0, 16), (l.Length, bgp.Length, 16, 2), (l.Type, bgp.Type, 18, 1) };
                        var open = bgp.GetOpenMessage();
                        // OPEN fields are added only when the message parses as an OPEN message.
                        if (open != null)
                            f.AddRange(new (string, object, int, int)[] { (l.Version, open.Version, 19, 1), (l.AutonomousSystem, open.MyAs, 20, 2),
                                (l.Holdtime, open.HoldTime, 22, 2), (l.Identifier, open.Identifier, 24, 4), (l.Options, open.OptionalParametersLength, 28, 1) });
                        // The node is cut to the bytes left, so a message truncated at the end of
                        // the segment stays within d.
                        Layer(nodes, l.Bgp, o + i, Math.Min(bgp.Length, d.Length - i), f.ToArray());
                        // Messages are walked by their length field: with lengths 29 and 19, the
                        // second starts at 29 and the loop then tries 48. A length below the fixed
                        // header size ends the walk, so a zero or corrupt length cannot loop
                        // forever.
                        if (bgp.Length < BgpFields.PayloadPostion) break;
                        i += bgp.Length;
                    }
                    break;
                case "Telnet":
                    var tel = new TelnetPacket(d);
                    TreeNode n = Layer(nodes, l.Telnet, o, d.Length);
                    if (tel.isCommandList)
                    {
                        // Commands become one child each at o plus their position, with the
                        // command list kept in the tag. Otherwise the plain-text lines are listed
                        // the same way.
                        n.Tag = new SelectText(o, d.Length, tel.CommandList);
                        //只有命令码的行（如SE）没有选项
                        foreach (TelnetCommandRow r in tel.CommandList)
                            n.Nodes.Add(Node($"{l.Command}: {(r.CommandRawData.Length > 2 ? r + " " + r.SubOptionStrValue : r.TelnetCommadn.ToString())}".TrimEnd(), o + r.Postion, r.CommandRawData.Length));
                    }
                    else
                    {
                        n.Tag = new SelectText(o, d.Length, tel.NormalList);
                        foreach (CommandTypeHead c in tel.NormalList) n.Nodes.Add(Node(c.Content.TrimEnd(), o + c.Postion, c.Length));
                    }
                    break;
                case "RIPng":
                    var ripng = new RIPngPacket(d);
                    n = Layer(nodes, l.RIPng, o, d.Length, (l.Command, ripng.Command, 0, 1), (l.Version, ripng.Version, 1, 1));
                    // Route entries follow the fixed header back to back, EntryLength bytes each.
                    int pos = RIPngFields.PayloadPostion;
                    foreach (RouteEntryPacket r in ripng.GetRouterEnter())
                    {
                        n.Nodes.Add(Node($"{r.IPv6Prefix}/{r.PrefixLength}  {l.RouterTag}: {r.RouteTag}  {l.Metric}: {r.Metric}", o + pos, RouteEntryPacket.EntryLength));
                        pos += RouteEntryPacket.EntryLength;
                    }
                    break;
                case "RTP":
                    var rtp = new RtpPacket(d);
                    // Version, P, X and CC are bit fields of byte 0, and marker and payload type
                    // are bit fields of byte 1, so several tuples share an offset. The CSRC list
                    // follows the 12 fixed bytes at 4 bytes per entry: CC = 2 gives bytes 12 to
                    // 19.
                    var rf = new List<(string, object, int, int)> { (l.Version, rtp.Version, 0, 1), (l.P, rtp.P, 0, 1), (l.X, rtp.X, 0, 1), (l.CC, rtp.CC, 0, 1),
                        (l.Mark, rtp.M, 1, 1), (l.RtpPayloadType, rtp.PayloadType, 1, 1), (l.SequenceNumber, rtp.SequenceNumber, 2, 2),
                        (l.Timestamp, rtp.Timestamp, 4, 4), (l.SSRC, Hex(rtp.SSRC), 8, 4) };
                    if (rtp.CC > 0) rf.Add((l.CSRC, Hex(rtp.CSRC), 12, rtp.CC * 4));
                    Layer(nodes, l.Rtp, o, d.Length, rf.ToArray());
                    break;
                case "QQ":
                    var qq = new QqPacket(d);
                    Layer(nodes, l.Qq, o, d.Length, (l.Flags, $"0x{qq.Flag:X2}", 0, 1), (l.Version, $"0x{qq.Version:X4}", 1, 2), (l.Command, qq.Commandzh_CN, 3, 2),
                        (l.SequenceNumber, qq.Sequence, 5, 2), (l.Number, qq.QQNumber, 7, 4));
                    break;
                case "COPS":
                    var cops = new COPSPacket(d);
                    Layer(nodes, l.COPS, o, d.Length, (l.Version, cops.Version, 0, 1), (l.Flags, cops.S, 0, 1), (l.OpCode, cops.Opcode, 1, 1),
                        (l.ClientType, cops.ClientType, 2, 2), (l.MessageLength, cops.MessageLength, 4, 4));
                    break;
                case "DCAP":
                    var dcap = new DCAPPacket(d);
                    Layer(nodes, l.DCAP, o, d.Length, (l.Protocol, (int)dcap.Protocol, 0, 1), (l.Version, dcap.Version, 0, 1), (l.MessageType, dcap.Type, 1, 1), (l.Length, dcap.Length, 2, 2));
                    break;
                // This guarded case must stay above the plain TACACS case, which takes every other
                // transport. Over TCP only the byte count is shown.
                case "TACACS" when t is TcpPacket:
                    //017解析RFC 1492的TACACS（UDP）；TCP 49上是首部不同的TACACS+
                    Layer(nodes, l.Tacacs, o, d.Length, (l.Data, $"{d.Length} {l.Bytes}", 0, d.Length));
                    break;
                case "TACACS":
                    var tac = new TacacsPacket(d);
                    var tf = new List<(string, object, int, int)> { (l.Version, tac.Version, 0, 1), (l.TacacsType, tac.TacacsType, 1, 1), (l.Nonce, tac.Nonce, 2, 2),
                        (l.UsernameLength_Response, tac.UsernameLength_Response, 4, 1), (l.PasswordLength_Reason, tac.PasswordLength_Reason, 5, 1) };
                    //扩展TACACS（版本128）有26字节首部
                    if (tac.Version == 0x80 && d.Length >= tac.PacketHeadLength)
                        tf.AddRange(new (string, object, int, int)[] { (l.Response, tac.Response, 6, 1), (l.Reason, tac.Reason, 7, 1), (l.Result1, Hex(tac.Result1), 8, 4),
                            (l.DestinationAddress, tac.DestinationAddress, 12, 4), (l.DestinationPort, tac.DestinationPort, 16, 2), (l.Line, tac.Line, 18, 2),
                            (l.Result2, Hex(tac.Result2), 20, 4), (l.Result3, Hex(tac.Result3), 24, 2) });
                    Layer(nodes, l.Tacacs, o, d.Length, tf.ToArray());
                    break;
                case "STUN":
                    var stun = new StunPacket(d);
                    Layer(nodes, l.Stun, o, d.Length, (l.StunType, stun.StunType, 0, 2), (l.Length, stun.Length, 2, 2), (l.MagicCookie, Hex(stun.MagicCookie), 4, 4),
                        (l.TransactionID, Hex(stun.TransactionID), 8, StunFields.TransactionID));
                    break;
                case "TRIP":
                    // Length is read big-endian from the two bytes at LengthPostion.
                    Layer(nodes, l.Trip, o, d.Length, (l.Length, d[TripFields.LengthPostion] << 8 | d[TripFields.LengthPostion + 1], TripFields.LengthPostion, TripFields.Length),
                        (l.RripType, (TripType)d[TripFields.RripTypePostion], TripFields.RripTypePostion, TripFields.RripType));
                    break;
                case "GDOI":
                    var gdoi = new GDOIPacket(d);
                    Layer(nodes, l.GDOI, o, d.Length, (l.InitiatorCookie, gdoi.InitiatorCookie, 0, 8), (l.ResponderCookie, gdoi.ResponderCookie, 8, 8),
                        (l.NextPayload, gdoi.NextPayload, 16, 1), (l.MjrVersion, gdoi.MjrVersion, 17, 1), (l.MnrVersion, gdoi.MnrVersion, 17, 1),
                        (l.ExchangeType, gdoi.ExchangeType, 18, 1), (l.Flags, $"0x{gdoi.Flags:X2}", 19, 1), (l.MessageID, gdoi.MessageID, 20, 4), (l.Length, gdoi.Length, 24, 4));
                    break;
                case "AODV":
                    // The first byte is the type; the rest is only counted.
                    Layer(nodes, l.Aodv, o, d.Length, (l.Type, new AodvPacket(d).Type, 0, 1), (l.Data, $"{d.Length - 1} {l.Bytes}", 1, d.Length - 1));
                    break;
                case "Echo":
                    Layer(nodes, l.ECHO, o, d.Length, (l.Data, $"{d.Length} {l.Bytes}", 0, d.Length));
                    break;
                default:
                    // An unlisted name produces no node.
                    return false;
            }
            return true;
        }

        //BOOTP固定部分（DhcpFields），魔数之后是选项：类型、长度、值
        void Dhcp(List<TreeNode> nodes, byte[] d, int o)
        {
            // at copies up to len bytes from i and returns fewer when d ends first. text reads
            // that range as ASCII and keeps only what precedes the first NUL byte.
            Func<int, int, byte[]> at = (i, len) => d.Skip(i).Take(len).ToArray();
            Func<int, int, string> text = (i, len) => Encoding.ASCII.GetString(at(i, len)).Split('\0')[0];
            // The header's hardware address length is capped at the client hardware address field
            // size before it is used as a read length.
            int hlen = Math.Min((int)d[D.HLenPostion], D.CHAdd);
            // An op byte of 1 is shown as a request and any other value as a reply. The broadcast
            // flag is the top bit of the flags field.
            TreeNode n = Layer(nodes, l.DHCP, o, d.Length, (l.OpCode, d[D.OPPostion] == 1 ? l.BootRequest : l.BootReply, D.OPPostion, D.OP),
                (l.HarewareType, d[D.HTypePostion], D.HTypePostion, D.HType), (l.HarewareAddressLength, d[D.HLenPostion], D.HLenPostion, D.HLen),
                (l.Hops, d[D.HopsPostion], D.HopsPostion, D.Hops), (l.XID, Hex(at(D.XIDPostion, D.XID)), D.XIDPostion, D.XID),
                (l.Seconds, d[D.secsPostion] << 8 | d[D.secsPostion + 1], D.secsPostion, D.secs),
                (l.Flags, (d[D.flagsPostion] & 0x80) != 0 ? l.Broadcast : l.NoBroadcast, D.flagsPostion, D.flags),
                (l.ClientIPAddress, new IPAddress(at(D.CIPAddPostion, 4)), D.CIPAddPostion, D.CIPAdd), (l.YourIPAddress, new IPAddress(at(D.YIPAddPostion, 4)), D.YIPAddPostion, D.YIPAdd),
                (l.ServerIPAddress, new IPAddress(at(D.SIPAddPostion, 4)), D.SIPAddPostion, D.SIPAdd), (l.RelayAgentIPAddress, new IPAddress(at(D.GIPAddPostion, 4)), D.GIPAddPostion, D.GIPAdd),
                (l.ClientHardAddres, BitConverter.ToString(d, D.CHAddPostion, hlen), D.CHAddPostion, hlen),
                (l.ServerHostName, text(D.SnamePostion, D.Sname), D.SnamePostion, D.Sname), (l.BootFileName, text(D.filePostion, D.file), D.filePostion, D.file),
                (l.MagicCookie, Hex(at(D.optionPostion, 4)), D.optionPostion, 4));
            var options = new List<DhcpOption>();
            // Options start after the 4-byte magic cookie. The walk stops at the End option or
            // when fewer than 2 bytes remain for a type and a length. Pad is a single byte with no
            // length and is skipped.
            for (int i = D.optionPostion + 4; i + 1 < d.Length && d[i] != (byte)DhcpOption.End;)
            {
                if (d[i] == (byte)DhcpOption.Pad) { i++; continue; }
                var type = (DhcpOption)d[i];
                // The value follows the declared length, but at returns fewer bytes if d ends
                // early, and both the node and the advance use the bytes actually read. Example:
                // type 53, length 1, value 5 gives a 3-byte node, and i moves on by 3.
                byte[] v = at(i + 2, d[i + 1]);
                options.Add(type);
                n.Nodes.Add(Node($"{l.OptionType}: {type} ({d[i]}), {l.Length}: {v.Length}, {l.Value.TrimEnd(':', ' ')}: {DhcpValue(type, v)}", o + i, 2 + v.Length));
                i += 2 + v.Length;
            }
            n.Tag = new SelectText(o, d.Length, options);
        }

        static string DhcpValue(DhcpOption type, byte[] v)
        {
            switch (type)
            {
                case DhcpOption.SubnetMask: case DhcpOption.Router: case DhcpOption.TimeServer: case DhcpOption.NameServer: case DhcpOption.DomainNameServer:
                case DhcpOption.LogServer: case DhcpOption.BroadcastAddress: case DhcpOption.NtpServers: case DhcpOption.RequestedIPAddress: case DhcpOption.ServerIdentifier:
                    // Address options are split into 4-byte IPv4 addresses: 8 bytes give two
                    // comma-separated addresses, and leftover bytes under 4 are ignored.
                    return string.Join(", ", Enumerable.Range(0, v.Length / 4).Select(i => new IPAddress(v.Skip(i * 4).Take(4).ToArray())));
                case DhcpOption.HostName: case DhcpOption.DomainName: case DhcpOption.Message: case DhcpOption.VendorClassIdentifier:
                    return Encoding.ASCII.GetString(v);
                case DhcpOption.IPAddressLeaseTime: case DhcpOption.RenewalTime: case DhcpOption.RebindingTime:
                    // Times fold the bytes big-endian into an unsigned number: 00 00 0E 10 gives
                    // 3600.
                    return v.Aggregate(0u, (s, b) => s << 8 | b).ToString();
                case DhcpOption.DhcpMessageType:
                    // The message type is the first value byte, or 0 when the value is empty.
                    return ((DhcpV4MessageType)v.FirstOrDefault()).ToString();
                default:
                    return Hex(v);
            }
        }
    }
}
