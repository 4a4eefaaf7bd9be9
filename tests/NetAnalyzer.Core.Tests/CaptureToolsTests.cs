using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using NetAnalyzer.Unitls;
using PacketDotNet;
using Xunit;

namespace NetAnalyzer.Core.Tests
{
    public partial class CaptureTests
    {
        /// <summary>
        /// The random folder is not created here. Callers that write the file themselves must
        /// create it first.
        /// </summary>
        static string Temp(string name) => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), name);

        [Fact]
        public void ConnectionListFollowsOneConversation()
        {
            Read(WritePcap(new[]
            {
                Ip(ipA, ipB, new TcpPacket(40000, 80) { Synchronize = true }, new byte[0]),
                Ip(ipB, ipA, new UdpPacket(53, 40000), new byte[] { 1 }),
                Ip(ipB, ipA, new TcpPacket(80, 40000) { Synchronize = true, Acknowledgment = true }, new byte[0]),
                Ip(ipA, ipB, new TcpPacket(40001, 80), new byte[] { 2 }),
                Ip(ipA, ipB, new UdpPacket(40000, 53), new byte[] { 3 }),
            }));
            var all = PacketCaptureManager.CurrPacketList;
            // Row 2 is the SYN-ACK. Only packets with the same addresses and ports in either
            // direction match, and the UDP packets on the same ports are excluded.
            Assert.Equal(new[] { all[0], all[2] }, Connsion.GetConnectionList(2, ConnectionType.TcpUdpIP));
            Assert.Equal(new[] { all[1], all[4] }, Connsion.GetConnectionList(4, ConnectionType.TcpUdpIP));
            // MultiTCP also takes the TCP packet from a second client port (40001) to the same
            // server port.
            Assert.Equal(new[] { all[0], all[2], all[3] }, Connsion.GetConnectionList(0, ConnectionType.MultiTCP));
            //表格还没有行时（无数据包或清空后）为空表
            Assert.Empty(Connsion.GetConnectionList(0, ConnectionType.TcpUdpIP, new System.Windows.Forms.DataGridView()));
        }

        [Fact]
        public void PacketListExportsToCsvAndHtml()
        {
            // RowCells numbers rows from 1, as the list does.
            var rows = Sample().Select(p => new SharpPcap.RawCapture(LinkLayers.Ethernet, new SharpPcap.PosixTimeval(), p))
                .Select((r, i) => PacketCaptureManager.RowCells(r, PacketCaptureManager.Parse(r), i + 1, out _).Select(c => c.ToString()).ToArray()).ToList();
            // A header cell with a quote and a comma checks CSV escaping.
            rows.Insert(0, new[] { "No.", "Info \"quoted\", with comma" });
            string csv = Temp("list.csv");
            Directory.CreateDirectory(Path.GetDirectoryName(csv));
            File.WriteAllText(csv, DataExport.Csv(rows));
            // Every field must be quoted with inner quotes doubled, because the regex only reads
            // back quoted fields.
            var back = File.ReadAllLines(csv).Select(l => Regex.Matches(l, "\"((?:[^\"]|\"\")*)\"").Cast<Match>().Select(m => m.Groups[1].Value.Replace("\"\"", "\"")).ToArray());
            Assert.Equal(rows, back);
            string html = DataExport.Html(rows);
            // The destination of the DNS query shows as "address [port]".
            Assert.Contains("<td>10.0.0.2 [53]</td><td>", html);
            Assert.Contains("<td>Info &quot;quoted&quot;, with comma</td>", html);
        }

        [Fact]
        public void FileHistoryKeepsMostRecentFirst()
        {
            string path = Temp("FileList.xml");
            FileManager.list = new RecentList(path, "FileList", "File");
            // Adding "a.cp" again moves it to the front instead of duplicating it, giving a, c, b,
            // and then c is removed.
            foreach (string f in new[] { "a.cp", "b.cp", "c.cp", "a.cp" }) FileManager.AddOrMoveFrist(f);
            FileManager.Del("c.cp");
            FileManager.SaveFileList();
            // Reloading from the file checks the saved order, not only the in-memory list.
            Assert.Equal(new[] { "a.cp", "b.cp" }, new RecentList(path, "FileList", "File").Items);
        }

        [Fact]
        public void RecognitionFindsPngAndZip()
        {
            DataRecognition.path = Temp("DataRecognition.xml");
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 7, 7, 0x49, 0x45, 0x4E, 0x44, 0xAE, 0x42, 0x60, 0x82 };
            byte[] data = new byte[] { 1, 2, 3 }.Concat(png).Concat(new byte[] { 0x50, 0x4B, 3, 4, 9 }).ToArray();
            // Expected: PNG at index 3 with length 18, then ZIP at 3 + 18 = 21 running to the end
            // of the data (5 bytes).
            var found = DataRecognition.Rec(data);
            Assert.Equal(new[] { ("PNG", 3, png.Length), ("ZIP", 3 + png.Length, 5) }, found.Select(f => (f.Name, f.RecStartIndex, f.RecLength)));
            Assert.Empty(DataRecognition.Rec(new byte[] { 0x50, 0x4B, 3, 1, 2, 3 }));
            //规则文件能保存并读回
            DataRecognition.SaveData();
            Assert.Equal("PNG", XmlStore.Load<List<DataRecognitionItem>>(DataRecognition.path)[0].Name);
            //ZIP到目录结束记录及其注释为止，截出的字节能作为zip打开
            var ms = new MemoryStream();
            using (var z = new ZipArchive(ms, ZipArchiveMode.Create, true))
            using (var w = new StreamWriter(z.CreateEntry("a.txt").Open())) w.Write("hello");
            byte[] zip = ms.ToArray().Concat(new byte[] { 0x21, 0x21, 0x21 }).ToArray();
            // The byte 5 from the end is the low byte of the end-of-central-directory comment
            // length. Setting it to 3 makes the three appended bytes that comment.
            zip[zip.Length - 5] = 3;
            // The leading byte and the two trailing bytes must be excluded, so the match ends
            // exactly at the end of the comment.
            var rec = DataRecognition.Rec(new byte[] { 1 }.Concat(zip).Concat(new byte[] { 9, 9 }).ToArray()).Single();
            Assert.Equal((1, zip.Length), (rec.RecStartIndex, rec.RecLength));
            using (var z = new ZipArchive(new MemoryStream(zip)))
                Assert.Equal("hello", new StreamReader(z.GetEntry("a.txt").Open()).ReadToEnd());
        }

        [Fact]
        public void PortTableRoundTrip()
        {
            PacketTools.path = Temp("AppProtoclSign.xml");
            // Null forces DicAppType to load again from path.
            PacketTools.dicAppType = null;
            PacketTools.DicAppType.TcpLst.Add(8080, "web");
            PacketTools.DicAppType.UdpLst.Add(53, "dns");
            PacketTools.DicAppType.UdpLst.Add(9999, "MYAPP");
            PacketTools.SaveAppPort();
            // Cleared again so the asserted values come from the saved file.
            PacketTools.dicAppType = null;
            Assert.Equal(("web", "dns"), (PacketTools.DicAppType.TcpLst[8080], PacketTools.DicAppType.UdpLst[53]));
            //表格协议列：内置表没有名称的端口用保存的名称（载荷像RTP也是），内置表有的仍用内置名称
            var cells = new[] { Ip(ipA, ipB, new UdpPacket(40000, 9999), new byte[] { 0x80, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 1 }), Sample()[1] }
                .Select(b => new SharpPcap.RawCapture(LinkLayers.Ethernet, new SharpPcap.PosixTimeval(), b)).Select(r => PacketCaptureManager.RowCells(r, PacketCaptureManager.Parse(r), 1, out _)[1]);
            Assert.Equal(new object[] { "MYAPP", "DNS" }, cells);
        }

        [Fact]
        public void SshLoginToClosedPortFails()
        {
            // Port 0 takes a free port. Stopping the listener leaves that port closed, and Login
            // must return false rather than throw.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Assert.False(LinuxSSH.Login(new SSHRemoteData { Host = "127.0.0.1", Port = port, User = "u", Password = "p" }));
        }
    }
}
