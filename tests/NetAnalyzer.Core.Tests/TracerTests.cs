/*
 * Traces padded Ethernet frames with PacketTracer and checks the last node it yields. Zero padding
 * up to 60 bytes must not show up as payload, and a UDP port bound by a trace flag to a script
 * file has its payload decoded by that script.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetAnalyzer.Unitls.language;
using PacketDotNet;
using SharpPcap;
using Xunit;

namespace NetAnalyzer.Core.Tests
{
    public partial class CaptureTests
    {
        [Fact]
        public void EthernetPaddingIsNotApplicationData()
        {
            //以太网填充（补足60字节）不是应用层数据：ARP与TCP SYN没有数据节点，UDP载荷只有1字节
            var l = new LanguageMode { Data = "Data", Bytes = "bytes" };
            // Each frame gets 60 - b.Length zero bytes appended, so padding follows the ARP
            // message, the empty SYN and the single UDP byte.
            var last = new[] { Sample()[3], Ip(ipA, ipB, new TcpPacket(40000, 80) { Synchronize = true }, new byte[0]), Ip(ipA, ipB, new UdpPacket(40000, 9999), new byte[] { 1 }) }
                .Select(b => new PacketTracer(null, null, l).Trace(new RawCapture(LinkLayers.Ethernet, new PosixTimeval(), b.Concat(new byte[60 - b.Length]).ToArray())).Last().Text);
            Assert.Equal(new[] { l.ARP, l.TCP, "Data: 1 bytes" }, last);
        }

        [Fact]
        public void PortBoundMangoScriptDecodesPayload()
        {
            string script = Temp("dns.fenleren");
            Directory.CreateDirectory(Path.GetDirectoryName(script));
            File.WriteAllText(script, "block main\n{\n    node id = get(0,2)uint16();\n}\n");
            // traceFlags is a static list, so this binding of UDP port 53 to the script stays set
            // for whatever runs afterwards.
            PacketTracerExtension.traceFlags = new List<TraceFlag> { new TraceFlag { Flag = 53, IsVaild = true, TraceType = TraceType.Udp, MangoScriptPath = script } };
            Read(WritePcap(Sample()));
            var id = new PacketTracer(null, null, null).Trace(PacketCaptureManager.CurrPacketList[1]).Last().Nodes[0];
            // 4660 is 0x1234, the two bytes read by get(0,2) as uint16. Postion 42 is the frame
            // offset where the UDP payload begins (14 Ethernet + 20 IPv4 + 8 UDP bytes), while
            // Node.Offset stays 0, relative to the payload.
            Assert.Equal(("id : 4660", 42, 0), (id.Text, ((MangoModel)id.Tag).Postion, ((MangoModel)id.Tag).Node.Offset));
        }
    }
}
