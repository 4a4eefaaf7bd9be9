using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NetAnalyzer.Unitls.language;
using PacketDotNet;
using SharpPcap;
using Xunit;

namespace NetAnalyzer.Core.Tests
{
    public partial class CaptureTests
    {
        /// <summary>
        /// Node titles are compared with this LanguageMode's strings, so the asserts follow
        /// whatever text it holds.
        /// </summary>
        static readonly LanguageMode lm = new LanguageMode();
        /// <summary>
        /// Parses space-separated hex, and repeated spaces are ignored.
        /// </summary>
        static byte[] B(string hex) => hex.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(h => System.Convert.ToByte(h, 16)).ToArray();
        static string Eth(string type, string payload) => "02 00 00 00 00 02 02 00 00 00 00 01 " + type + " " + payload;
        //IPv4 127.0.0.1 -> 127.0.0.2，协议号proto
        static string Ip(int proto, string payload) => Eth("08 00", $"45 00 00 {20 + B(payload).Length:X2} 00 01 00 00 40 {proto:X2} 00 00 7F 00 00 01 7F 00 00 02 " + payload);
        /// <summary>
        /// An IPv4 header with no payload (total length 20). Its destination sits 16 bytes into the
        /// header.
        /// </summary>
        const string Ip4 = "45 00 00 14 00 01 00 00 40 FD 00 00 7F 00 00 01 7F 00 00 02";

        //每项(节点标题, 字段值, 字段偏移)：该节点下有以此值结尾、起于此偏移的字段
        static TreeNode[] Check(LinkLayers link, string hex, params (string title, string value, int offset)[] fields)
        {
            // StartPostion is a byte offset from the start of the frame.
            TreeNode[] nodes = new PacketTracer(null, null, lm).Trace(new RawCapture(link, new PosixTimeval(), B(hex)));
            string tree = string.Join("\n", nodes.SelectMany(n => n.Nodes.Cast<TreeNode>().Select(x => $"{n.Text} | {x.Text} @{((SelectText)x.Tag).StartPostion}")));
            foreach (var f in fields)
                Assert.True(nodes.Any(n => n.Text == f.title && n.Nodes.Cast<TreeNode>().Any(x => x.Text.EndsWith(f.value) && ((SelectText)x.Tag).StartPostion == f.offset)), $"{f}\n{tree}");
            return nodes;
        }

        [Fact]
        public void LinkLayersDecodeByPacketDotNetOrZalnetec()
        {
            // After the 6-byte sync at 14, the first MAC repetition starts at 20.
            Check(LinkLayers.Ethernet, Eth("08 42", "FF FF FF FF FF FF " + string.Concat(Enumerable.Repeat("02 00 00 00 00 07 ", 16))), (lm.WakeOnLan, "020000000007", 20));
            Check(LinkLayers.Ethernet, Eth("88 CC", "02 07 04 02 00 00 00 00 01 04 03 07 70 31 06 02 00 78 00 00"), (lm.LLDP, "Seconds=120]", 28));
            Check(LinkLayers.Ethernet, Eth("88 63", "11 09 00 00 00 04 01 01 00 00"), (lm.PPPoED, "0x09", 15));
            var arp = "00 01 08 00 06 04 00 01 02 00 00 00 00 01 7F 00 00 01 00 00 00 00 00 00 7F 00 00 02";
            // The Linux cooked header is 16 bytes, so the ARP payload starts at 16.
            Assert.Equal(6, ((SelectText)Check(LinkLayers.LinuxSll, "00 00 00 01 00 06 02 00 00 00 00 01 00 00 08 06 " + arp, (lm.SLL, "Arp", 14)).First(n => n.Text == lm.SLL).Tag).LinuxSSLHardLength);
            var tag = (SelectText)Check(LinkLayers.Ethernet, Eth("81 00", "20 05 08 06 " + arp), (lm.IEEE802_1Q, "5", 14), (lm.ARP, "127.0.0.2", 42)).First(n => n.Text == lm.ARP).Tag;
            Assert.Equal((6, 4), (tag.ArpHardAddressLength, tag.ArpProtocolAddressLength));
            // The Null link header is 4 bytes, so IPv4 starts at 4 and its destination is at 4 +
            // 16 = 20.
            Check(LinkLayers.Null, "02 00 00 00 " + Ip4, (lm.Loopback, "IPv4", 0), (lm.IPv4, "127.0.0.2", 20));
            Check(LinkLayers.CiscoHdlc, "0F 00 80 35 00 00 00 02 00 00 00 05 00 00 00 04 FF FF", (lm.CiscoHDLC, "0x8035", 2), (lm.CiscoSLARP, "4", 12));
            // A type value below 0x0600 is an 802.3 length (0x26 = 38), so LLC follows at 14.
            Check(LinkLayers.Ethernet, Eth("00 26", "42 42 03 00 00"), (lm.IEEE802_3, "38", 12), (lm.LLC, "BPDU", 15));
            // LLC/SNAP takes 8 bytes, so IPv4 starts at 22 and its destination is at 38.
            Check(LinkLayers.Ethernet, Eth("00 1C", "AA AA 03 00 00 00 08 00 " + Ip4), (lm.EthernetSNAP, "IPv4", 20), (lm.IPv4, "127.0.0.2", 38));
            var ipx = "FF FF 00 1E 00 11 00 00 00 01 FF FF FF FF FF FF 04 51 00 00 00 02 02 00 00 00 00 01 40 00";
            Check(LinkLayers.Ethernet, Eth("00 1E", ipx), (lm.EthernetRaw, "30", 12), (lm.IPX, "NCP", 30));
            Check(LinkLayers.Ethernet, Eth("81 37", ipx), (lm.IPX, "020000000001", 36));
            Check(LinkLayers.Ethernet, Eth("80 F3", "00 01 80 9B 06 04 00 01 02 00 00 00 00 01 00 00 01 05 00 00 00 00 00 00 00 00 01 06"), (lm.AARP, "Ethernet", 14), (lm.AARP, "Request", 20),
                (lm.AARP, "0x00000105", 28), (lm.AARP, "000000000000", 32), (lm.AARP, "0x00000106", 38));
            Check(LinkLayers.Ethernet, Eth("80 35", "00 01 08 00 06 04 00 03 02 00 00 00 00 01 00 00 00 00 02 00 00 00 00 01 00 00 00 00"), (lm.RARP, "IPv4", 16), (lm.RARP, "RequestReverse", 20));
            // The 802.11 data header is 24 bytes, so SNAP starts at 24, the type is at 30, IPv4
            // starts at 32 and its destination is at 48.
            Check(LinkLayers.Ieee80211, "08 01 00 00 02 00 00 00 00 03 02 00 00 00 00 01 02 00 00 00 00 02 00 00 AA AA 03 00 00 00 08 00 " + Ip4,
                (lm.MacFrme, "True", 1), (lm.EthernetSNAP, "IPv4", 30), (lm.IPv4, "127.0.0.2", 48));
        }

        [Fact]
        public void PppControlProtocolsDecodeByZalnetec()
        {
            // The PPPoE header is 6 bytes, and its length covers the 2-byte PPP protocol plus the
            // payload. PPP starts at 20 and its payload at 22.
            Func<string, string, string> pppoe = (proto, payload) => Eth("88 64", $"11 00 00 01 00 {2 + B(payload).Length:X2} {proto} {payload}");
            Check(LinkLayers.Ethernet, pppoe("C0 21", "01 01 00 08 01 04 05 D4"), (lm.PPPoE, "0x0001", 16), (lm.PPP, "LCP", 20), (lm.LCP, "8", 24));
            Check(LinkLayers.Ethernet, pppoe("C2 23", "01 02 00 09 04 AA BB CC DD 61"), (lm.Chap, "Challenge", 22));
            Check(LinkLayers.Ethernet, pppoe("80 21", "01 03 00 10 03 06 7F 00 00 01 81 06 7F 00 00 02"), (lm.Ipcp, "ConfigureRequest", 22), (lm.Ipcp, "3", 23), (lm.Ipcp, "16", 24),
                (lm.Ipcp, "IPAddress: 127.0.0.1", 26), (lm.Ipcp, "PrimaryDNSServerAddress: 127.0.0.2", 32));
            Check(LinkLayers.Ethernet, pppoe("80 57", "01 04 00 0E 01 0A 00 00 00 00 00 00 00 01"), (lm.Ipcpv6, "InterfaceIdentifier: 0x0000000000000001", 26));
            Check(LinkLayers.Ethernet, pppoe("80 FD", "01 05 00 0A 12 06 01 00 00 40"), (lm.CCP, "MPPC_MPPE: 0x01000040", 26));
            Check(LinkLayers.Ethernet, pppoe("80 53", "05 06 00 04"), (lm.ECP, "6", 23));
            Check(LinkLayers.Ethernet, pppoe("80 35", "01 07 00 08 04 04 00 01"), (lm.BVCP, "BV_Suppress_Broadcast: 0x0001", 26));
            Check(LinkLayers.Ethernet, pppoe("00 21", Ip4), (lm.IPv4, "127.0.0.2", 38));
        }

        [Fact]
        public void IpProtocolsDecodeByPacketDotNetOrZalnetec()
        {
            Check(LinkLayers.Ethernet, Ip(1, "0D 00 00 00 00 01 00 02 00 00 00 0A 00 00 00 0B 00 00 00 0C"), (lm.ICMPv4, "12", 50));
            // The ICMP error carries only 2 bytes of the inner packet. They show as data and are
            // not parsed as IPv4.
            Assert.Equal($"{lm.Data}: 2 {lm.Bytes}", Check(LinkLayers.Ethernet, Ip(1, "03 04 00 00 00 00 05 DC 45 00"), (lm.ICMPv4, "1500", 40)).Last().Text);
            Check(LinkLayers.Ethernet, Ip(2, "12 00 00 00 E0 00 00 01"), (lm.IGMPv1, "224.0.0.1", 38));
            Check(LinkLayers.Ethernet, Ip(2, "FF 00 00 00 E0 00 00 01"), (lm.RGMP, "224.0.0.1", 38));
            // The AH length field 4 means (4 + 2) × 4 = 24 bytes, so TCP starts at 58 and its
            // destination port is at 60.
            Check(LinkLayers.Ethernet, Ip(51, "06 04 00 00 00 00 01 00 00 00 00 07 AA AA AA AA BB BB BB BB CC CC CC CC 00 50 1F 90 00 00 00 01 00 00 00 00 50 02 04 00 00 00 00 00"),
                (lm.AH, "0x00000100", 38), (lm.TCP, "8080", 60));
            Check(LinkLayers.Ethernet, Ip(50, "00 00 01 00 00 00 00 07 DE AD"), (lm.ESP, "7", 38));
            //GREv0带校验和、密钥、序号时头部16字节；只带密钥时密钥在4
            var gre = Check(LinkLayers.Ethernet, Ip(47, "B0 00 08 00 12 34 00 00 01 02 03 04 00 00 00 05 " + Ip4),
                (lm.GREv0, "0x1234", 38), (lm.GREv0, "0x01020304", 42), (lm.GREv0, "5", 46), (lm.IPv4, "127.0.0.2", 66));
            // The GRE payload is exactly the inner IPv4 packet, with the 16 header bytes excluded.
            Assert.Equal(B(Ip4), ((SelectText)gre.First(n => n.Text == lm.GREv0).Tag).grev0.PayloadData);
            Check(LinkLayers.Ethernet, Ip(47, "20 00 08 00 01 02 03 04 " + Ip4), (lm.GREv0, "0x01020304", 38), (lm.IPv4, "127.0.0.2", 58));
            // The GRE header is 4 bytes, so the inner Ethernet starts at 38, its type is at 50 and
            // IPv4 starts at 52.
            Check(LinkLayers.Ethernet, Ip(47, "00 00 65 58 " + Eth("08 00", Ip4)), (lm.EthernetII, "IPv4", 50), (lm.IPv4, "127.0.0.2", 68));
            Check(LinkLayers.Ethernet, Ip(47, "30 81 88 0B 00 18 00 07 00 00 00 09 00 00 00 08 FF 03 00 21 " + Ip4), (lm.GREv1, "8", 46), (lm.PPP, "IPv4", 52), (lm.IPv4, "127.0.0.2", 70));
            //DCCP X=0：序号在9，确认号在13
            Check(LinkLayers.Ethernet, Ip(33, "13 88 13 89 04 00 00 00 06 00 00 2A 00 00 00 07 AA"), (lm.DCCP, "0x00002A", 43), (lm.DCCP, "0x000007", 47));
            //DCCP-Close（X=1）同样带确认号，在18；其后4字节选项在数据偏移之内，不是数据
            Assert.Equal(lm.DCCP, Check(LinkLayers.Ethernet, Ip(33, "13 88 13 89 07 00 00 00 0D 00 00 00 00 00 00 2A 00 00 00 00 00 00 00 07 00 00 00 00"), (lm.DCCP, "0x000000000007", 52)).Last().Text);
            //SCTP：17字节的块填充到20字节，其后4字节的COOKIE ACK
            var sctp = Check(LinkLayers.Ethernet, Ip(132, "13 88 13 89 00 00 00 2A 00 00 00 00 00 03 00 11 00 00 00 01 00 00 00 00 00 00 00 00 61 00 00 00 0B 00 00 04"),
                (lm.SCTP, "5000", 34), (lm.SCTP, "0x0000002A", 38), (lm.SCTP, $"DATA, {lm.Flags} 0x03, {lm.Length} 17", 46), (lm.SCTP, $"COOKIE_ACK, {lm.Flags} 0x00, {lm.Length} 4", 66));
            // The first chunk's payload is 17 minus the 4-byte chunk header, and the 3 padding
            // bytes are not included.
            var chunks = ((SelectText)sctp.First(n => n.Text == lm.SCTP).Tag).SctpChunkList;
            Assert.Equal(2, chunks.Count);
            Assert.Equal(B("00 00 00 01 00 00 00 00 00 00 00 00 61"), chunks[0].PayloadData);
            Check(LinkLayers.Ethernet, Ip(136, "13 88 13 89 00 08 00 00 AA"), (lm.UDPLite, "8", 38));
            //IPv6的后续分片（偏移不为0）是数据，不按协议号解析
            Assert.DoesNotContain(Check(LinkLayers.Ethernet, Eth("86 DD", "60 00 00 00 00 14 2C 40 " + string.Concat(Enumerable.Repeat("00 ", 31)) + "01 84 00 05 A8 00 00 00 01 13 88 13 89 00 00 00 2A 00 00 00 00")), n => n.Text == lm.SCTP);
        }

        [Fact]
        public void RoutingProtocolsDecodeAndOspfv3DoesNotStopTheFileRead()
        {
            Check(LinkLayers.Ethernet, Ip(1, "09 00 00 00 02 02 07 08 7F 00 00 01 00 00 00 05 7F 00 00 02 00 00 00 06"), (lm.ICMPv4, "127.0.0.2", 50));
            Check(LinkLayers.Ethernet, Ip(89, "02 01 00 30 7F 00 00 01 00 00 00 00 12 34 00 00 00 00 00 00 00 00 00 00 FF FF FF 00 00 0A 02 01 00 00 00 28 7F 00 00 01 00 00 00 00 7F 00 00 02"),
                (lm.OSPFv2, "127.0.0.1", 38), (lm.HelloPacke, "127.0.0.2", 78));
            string ospfv3 = Eth("86 DD", "60 00 00 00 00 28 59 01 FE 80 00 00 00 00 00 00 00 00 00 00 00 00 00 01 FF 02 00 00 00 00 00 00 00 00 00 00 00 00 00 05"
                + " 03 01 00 28 7F 00 00 01 00 00 00 00 12 34 00 00 00 00 00 05 01 00 00 13 00 0A 00 28 7F 00 00 01 00 00 00 00 7F 00 00 02");
            var hello = Check(LinkLayers.Ethernet, ospfv3, (lm.OSPFv3, "0x1234", 66), (lm.HelloPacke, "5", 70), (lm.HelloPacke, "10", 78), (lm.HelloPacke, "40", 80),
                (lm.HelloPacke, "127.0.0.1", 82), (lm.HelloPacke, "0.0.0.0", 86), (lm.HelloPacke, "127.0.0.2", 90)).First(n => n.Text == lm.HelloPacke);
            Assert.Single(hello.Nodes.Cast<TreeNode>(), n => n.Text.StartsWith(lm.ActiveNeighbor));
            string egp = Ip(8, "02 05 00 01 AB CD 00 2A 00 09 EE");
            // The byte left after the EGP fields is shown as 1 byte of data.
            Assert.Equal($"{lm.Data}: 1 {lm.Bytes}", Check(LinkLayers.Ethernet, egp, (lm.EGP, "NeighborReachability", 35), (lm.EGP, "1", 37), (lm.EGP, "0xABCD", 38),
                (lm.EGP, "42", 40), (lm.EGP, "9", 42)).Last().Text);
            Check(LinkLayers.Ethernet, Ip(3, "0C 00 00 07"), (lm.GGP, "7", 36));
            Check(LinkLayers.Ethernet, Ip(7, "21 04 AB CD"), (lm.Cbt, "JoinRequest", 34));
            Check(LinkLayers.Ethernet, Ip(103, "20 00 AB CD"), (lm.PIM, "0xABCD", 36));
            Check(LinkLayers.Ethernet, Ip(113, "00 01 00 02 40 41 AB CD 02 00 00 00 00 01 00 05 AA"), (lm.PGM, "5", 48));
            //抓包长度截断的TCP（IP长度超出数据）也不中断读取
            byte[] cut = B(Ip(6, "9C 40 00 50 00 00 00 01 00 00 00 00 50 18 04 00 00 00 00 00 61 62 63 64")).Take(56).ToArray();
            // All three must be read, including the packet after the short TCP one.
            Read(WritePcap(new List<byte[]> { B(ospfv3), cut, B(egp) }));
            Assert.Equal(3, PacketCaptureManager.CurrPacketList.Count);
            RawCapture raw = PacketCaptureManager.CurrPacketList[0];
            PacketCaptureManager.RowCells(raw, PacketCaptureManager.Parse(raw), 1, out List<string> names);
            // Protocol names for the OSPFv3 row stop at IPv6.
            Assert.Equal(new[] { "ETHERNET", "IPV6" }, names);
        }
    }
}
