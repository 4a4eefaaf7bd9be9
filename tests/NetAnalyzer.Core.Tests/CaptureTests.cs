using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using PacketDotNet;
using SharpPcap;
using Xunit;

namespace NetAnalyzer.Core.Tests
{
    public partial class CaptureTests
    {
        //不使用Config（测试时程序目录下没有Config文件夹）
        public CaptureTests()
        {
            // The managers keep static state shared by all tests, so each test starts with an
            // empty trace-flag list, a fresh port table and a history file in its own temp folder.
            FileManager.list = new RecentList(Temp("FileList.xml"), "FileList", "File");
            PacketTracerExtension.traceFlags = new List<TraceFlag>();
            PacketTools.dicAppType = new AppType();
        }

        static readonly PhysicalAddress macA = PhysicalAddress.Parse("02-00-00-00-00-01"), macB = PhysicalAddress.Parse("02-00-00-00-00-02");
        static readonly IPAddress ipA = IPAddress.Parse("10.0.0.1"), ipB = IPAddress.Parse("10.0.0.2");
        //DNS查询 example.com A IN
        internal static readonly byte[] dnsQuery = { 0x12, 0x34, 1, 0, 0, 1, 0, 0, 0, 0, 0, 0, 7, (byte)'e', (byte)'x', (byte)'a', (byte)'m', (byte)'p', (byte)'l', (byte)'e', 3, (byte)'c', (byte)'o', (byte)'m', 0, 0, 1, 0, 1 };

        /// <summary>
        /// Wraps t in IPv4 and Ethernet from macA to macB. Passing goodChecksum false is only valid
        /// with a TcpPacket, because the cast throws for UDP.
        /// </summary>
        internal static byte[] Ip(IPAddress s, IPAddress d, TransportPacket t, byte[] payload, bool goodChecksum = true)
        {
            t.PayloadData = payload;
            var ip = new IPv4Packet(s, d) { PayloadPacket = t };
            var eth = new EthernetPacket(macA, macB, EthernetType.IPv4) { PayloadPacket = ip };
            // Lengths must be recalculated before either checksum, since both checksums cover the
            // length fields and the transport one covers the payload set above.
            ip.UpdateCalculatedValues();
            ip.UpdateIPChecksum();
            if (t is TcpPacket tcp) tcp.UpdateTcpChecksum(); else ((UdpPacket)t).UpdateUdpChecksum();
            // Changing the checksum after it was computed makes it off by one, so the reader
            // counts this packet as a TCP checksum error.
            if (!goodChecksum) ((TcpPacket)t).Checksum++;
            return eth.Bytes;
        }

        //TCP(校验和错误)，DNS查询与应答，ARP请求
        internal static List<byte[]> Sample() => new List<byte[]>
        {
            Ip(ipA, ipB, new TcpPacket(40000, 80) { Synchronize = true, WindowSize = 1024 }, new byte[] { 1, 2, 3 }, false),
            Ip(ipA, ipB, new UdpPacket(40001, 53), dnsQuery),
            Ip(ipB, ipA, new UdpPacket(53, 40001), dnsQuery),
            new EthernetPacket(macA, PhysicalAddress.Parse("FF-FF-FF-FF-FF-FF"), EthernetType.Arp) { PayloadPacket = new ArpPacket(ArpOperation.Request, PhysicalAddress.Parse("00-00-00-00-00-00"), ipB, macA, ipA) }.Bytes,
        };

        //自行写出pcap文件
        internal static string WritePcap(IEnumerable<byte[]> packets)
        {
            // A random name per call keeps tests that run at the same time from sharing a file.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cp");
            using (var w = new BinaryWriter(File.Create(path)))
            {
                // Classic pcap global header: magic, version 2.4, zone and accuracy zero, snaplen
                // 65535, link type 1 (Ethernet). BinaryWriter writes little-endian, and the magic
                // tells the reader which byte order was used.
                w.Write(0xA1B2C3D4); w.Write((ushort)2); w.Write((ushort)4); w.Write(0); w.Write(0); w.Write(65535); w.Write(1);
                uint sec = 1700000000;
                foreach (byte[] p in packets)
                {
                    // Record header: seconds, microseconds, captured length, original length.
                    // Seconds go up by one per packet so timestamps stay distinct and ordered.
                    w.Write(sec++); w.Write(0); w.Write(p.Length); w.Write(p.Length); w.Write(p);
                }
            }
            return path;
        }

        /// <summary>
        /// Reading runs on PacketCaptureManager.worker. Joining it makes the packet list and
        /// statistics complete before any assert.
        /// </summary>
        internal static void Read(string path)
        {
            PacketCaptureManager.PacketFileRead(path);
            PacketCaptureManager.worker.Join();
        }

        [Fact]
        public void FileReadSaveRoundTrip()
        {
            var sample = Sample();
            Read(WritePcap(sample));
            Assert.Equal(sample, PacketCaptureManager.CurrPacketList.Select(r => r.Data));
            string saved = Path.GetTempFileName();
            PacketCaptureManager.PackeFileSave(saved);
            Read(saved);
            Assert.Equal(sample, PacketCaptureManager.CurrPacketList.Select(r => r.Data));
            // After reopening the saved file, File names that file.
            Assert.Equal(saved, PacketCaptureManager.File);
            //截断的文件：截断前的包留在列表中，错误显示在状态栏
            string msg = null, cut = WritePcap(sample);
            // The last record is the 42-byte ARP frame, so losing 10 bytes leaves only that record
            // incomplete and the first three packets intact.
            using (var f = File.OpenWrite(cut)) f.SetLength(f.Length - 10);
            PacketCaptureManager.ShowStatus = m => msg = m;
            Read(cut);
            // Reset so later tests do not write into this local.
            PacketCaptureManager.ShowStatus = null;
            Assert.Equal(sample.Take(3), PacketCaptureManager.CurrPacketList.Select(r => r.Data));
            Assert.StartsWith("读取文件错误：truncated dump file", msg);
        }

        [Fact]
        public void StatisticsCountWhatWasRead()
        {
            // Sample gives 4 frames: 3 IPv4 (one TCP with a bad checksum, two UDP) and 1 ARP.
            Read(WritePcap(Sample()));
            //只有TCP包的校验和错误
            Assert.Equal((4, 3, 0, 1, 2, 0, 1), (PacketStatisticsManager.ToatalCount, PacketStatisticsManager.ToIPCount, PacketStatisticsManager.ToIPErrCount,
                PacketStatisticsManager.TcpErrorCount, PacketStatisticsManager.UdpCount, PacketStatisticsManager.UdpErrorCount, PacketStatisticsManager.ArpCount));
            //一问一答合为一个连接，两端各一个包
            var udp = PacketTransferManager.buffer.Single(b => b.Key.Protocol == "UDP");
            Assert.Equal(("10.0.0.1", 1, 1, "53"), (udp.Key.SrcIP, udp.Value.SrcPacketCount, udp.Value.DstPacketCount, udp.Value.DstPortList.Single()));
            Assert.Equal(1, PacketArpManger.ArpList["10.0.0.1"].RequestList["10.0.0.2"]);
            PacketStatisticsManager.GetHostList();
            Assert.Equal(new[] { 3, 1 }, PacketStatisticsManager.HostValueList);
        }

        [Fact]
        public void UnreadableFileIsReported()
        {
            string msg = null, path = Path.GetTempFileName();
            File.WriteAllText(path, "not a capture file");
            PacketCaptureManager.ShowStatus = m => msg = m;
            // There is no Join here, so the open failure must be reported before PacketFileRead
            // returns.
            PacketCaptureManager.PacketFileRead(path);
            PacketCaptureManager.ShowStatus = null;
            Assert.StartsWith("打开文件失败", msg);
        }

        [Fact]
        public void LiveCaptureOnLoopback()
        {
            PacketCaptureManager.GetDeviceNameList();
            // Start takes an index into the device list. Without a device named "lo" this is -1.
            int lo = CaptureDeviceList.New().ToList().FindIndex(d => d.Name == "lo");
            //随机端口，不收到同时运行的其他测试的包
            int port = new Random().Next(40000, 60000);
            PacketCaptureManager.Filter = "udp and dst port " + port;
            PacketCaptureManager.CurrMode = DeviceModes.None;
            Assert.True(PacketCaptureManager.Start(lo));
            // A unique payload proves the first captured packet is the one this test sent.
            byte[] payload = Guid.NewGuid().ToByteArray();
            using (var c = new UdpClient())
                for (int i = 0; i < 50 && PacketCaptureManager.CurrPacketList.Count == 0; i++)
                {
                    // Capture may start late, so resend every 100 ms, up to 50 times, until
                    // something arrives.
                    c.Send(payload, payload.Length, "127.0.0.1", port);
                    Thread.Sleep(100);
                }
            Assert.Equal(payload, PacketCaptureManager.Parse(PacketCaptureManager.CurrPacketList[0]).Extract<UdpPacket>().PayloadData);
            //无流量时暂停：暂停期间的包不加入，继续后照常抓包
            Thread.Sleep(1000);
            PacketCaptureManager.Pause();
            int n = PacketCaptureManager.CurrPacketList.Count;
            using (var c = new UdpClient())
            {
                c.Send(new byte[] { 1 }, 1, "127.0.0.1", port);
                // Gives packet {1} time to arrive while paused, before ReCapture.
                Thread.Sleep(200);
                PacketCaptureManager.ReCapture();
                for (int i = 0; i < 50 && PacketCaptureManager.CurrPacketList.Count == n; i++)
                {
                    c.Send(new byte[] { 2 }, 1, "127.0.0.1", port);
                    Thread.Sleep(100);
                }
            }
            PacketCaptureManager.Stop();
            // Only payload 2 may follow the count taken at pause, so the packet sent while paused
            // was dropped.
            Assert.Equal(new byte[] { 2 }, PacketCaptureManager.CurrPacketList.Skip(n).Select(r => PacketCaptureManager.Parse(r).Extract<UdpPacket>().PayloadData[0]).Distinct());
        }
    }
}
