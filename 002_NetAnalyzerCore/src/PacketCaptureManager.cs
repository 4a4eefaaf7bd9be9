/*
 * Central static state for packet capture: listing devices, running and pausing live capture,
 * reading and writing capture files, and turning each packet into a grid row. Packets from the
 * live callback or from the file-reading thread all go through AddPacket. AddPacket appends to
 * CurrPacketList under its lock, feeds PacketStatisticsManager and posts a row to the grid with
 * BeginInvoke. Start and ReStar stop the current device and clear data before opening a new one.
 * ClearData raises a generation counter so rows queued before the clear are dropped. The UI is
 * reached only through the hook fields, each checked for null before use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using NetAnalyzer.Log;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;
using NetAnalyzer.Ver;
using PacketDotNet;
using SharpPcap;
using SharpPcap.LibPcap;

namespace NetAnalyzer.Core
{
    /// <summary>
    /// 抓包管理：设备、实时抓包、数据包文件
    /// </summary>
    public static class PacketCaptureManager
    {
        #region 界面挂接
        //主窗口(Window)；用object声明，使本类不依赖WPF加载
        public static object Host;
        public static DataGridView grdProtocol;
        public static HexEditor hexEditor;
        public static System.Windows.Forms.TreeView treeProtocol;
        public static OptionHandlerStr ShowStatus;
        public static delProgressBar ShowProgerssBar;
        public static OptionHandlerBool UICaptureConfig;
        public static OptionHandler ShowTotalCountHandler;
        #endregion

        /// <summary>
        /// Other classes copy this list while holding its lock, because the capture callback and
        /// the file thread append to it.
        /// </summary>
        public static List<RawCapture> CurrPacketList = new List<RawCapture>();
        public static RawCapture CurrSelectedPacket;
        /// <summary>
        /// Read by Open, so a change takes effect on the next Start or ReCapture.
        /// </summary>
        public static DeviceModes CurrMode = DeviceModes.Promiscuous;
        /// <summary>
        /// Empty means Open sets no capture filter.
        /// </summary>
        public static string Filter = "";
        public static string CurrDevName;
        //当前文件
        public static string File;
        //暂停标记
        public static bool IsPauseFlag;
        /// <summary>
        /// AddPacket sets this to false; ClearData, a finished file load and a successful save set
        /// it back to true.
        /// </summary>
        public static bool IsSaved = true;
        //中断文件加载
        public static bool OpenFileCancel;

        /// <summary>
        /// Order matches GetDeviceNameList: local devices first, then remote ones. Indexes passed
        /// to Start refer to this list.
        /// </summary>
        static List<ICaptureDevice> devList = new List<ICaptureDevice>();
        static ICaptureDevice device;
        /// <summary>
        /// Stays -1 until a Start succeeds; ReStar reuses it.
        /// </summary>
        static int devIndex = -1;
        //清空后丢弃尚未显示的行
        static int generation;
        /// <summary>
        /// Background thread that reads a capture file.
        /// </summary>
        internal static Thread worker;

        #region 设备
        /// <summary>
        /// 设备列表（本地设备在前，远程设备在后），没有抓包驱动时抛出异常
        /// </summary>
        public static List<DeviceItem> GetDeviceNameList()
        {
            // Rebuilt on every call, so indexes taken from an earlier list may point to other
            // devices.
            devList = CaptureDeviceList.New().Cast<ICaptureDevice>().ToList();
            var items = devList.Select(d => new DeviceItem { DevName = DevName(d), DevType = 0, IPAddress = DevIP(d) }).ToList();
            foreach (RemoteDeviceItem r in RemoteDevManager.RemotePcapList)
            {
                devList.Add(r.Device);
                // Remote devices come after the local ones, so their index is the local count plus
                // their position.
                items.Add(new DeviceItem { DevName = DevName(r.Device), DevType = 1, IPAddress = r.IPAddress.ToString() });
            }
            return items;
        }

        public static string GetDeviceInfo(int index)
        {
            // An index outside the list gives an empty string instead of throwing.
            return index < 0 || index >= devList.Count ? "" : devList[index].ToString();
        }

        //友好名称，否则描述，否则设备名
        static string DevName(ICaptureDevice d) => new[] { (d as PcapDevice)?.Interface.FriendlyName, d.Description, d.Name }.First(s => !string.IsNullOrEmpty(s));

        static string DevIP(ICaptureDevice d)
        {
            // The first IPv4 address of the interface; devices that are not PcapDevice, or have no
            // such address, give an empty string.
            var addr = (d as PcapDevice)?.Interface.Addresses.Select(a => a.Addr?.ipAddress).FirstOrDefault(a => a != null && a.AddressFamily == AddressFamily.InterNetwork);
            return addr == null ? "" : addr.ToString();
        }
        #endregion

        #region 实时抓包
        /// <summary>
        /// 开始新的抓包（先清空当前数据）
        /// </summary>
        public static bool Start(int index)
        {
            // An invalid index only reports a status and leaves any running capture untouched.
            if (index < 0 || index >= devList.Count)
            {
                ShowStatus?.Invoke("请选择抓包设备");
                return false;
            }
            Stop();
            // The earlier capture is already stopped here, so cancelling the clear leaves no
            // capture running.
            if (!ClearData()) return false;
            try
            {
                device = devList[index];
                Open();
            }
            catch (Exception e)
            {
                ShowStatus?.Invoke("启动抓包失败：" + e.Message);
                LogWriter.W("启动抓包失败：" + e.Message);
                // Stop detaches the handler and closes the device that just failed to open, then
                // sets device back to null.
                Stop();
                return false;
            }
            // Device name and statistics metadata are recorded only after the device has opened.
            devIndex = index;
            CurrDevName = DevName(device);
            PacketStatisticsManager.Filter = Filter;
            PacketStatisticsManager.Device = CurrDevName;
            PacketStatisticsManager.HardwareInfo = (device as PcapDevice)?.MacAddress?.ToString();
            PacketStatisticsManager.OSInfo = Environment.OSVersion.ToString();
            PacketStatisticsManager.SoftwareInfo = NetAnalyzerVersion.getVersionAndName;
            return true;
        }

        public static void Pause()
        {
            if (device == null) return;
            IsPauseFlag = true;
            // The handler stays attached and the device stays open; ReCapture resumes from this
            // state.
            StopCapture();
        }

        public static void ReCapture()
        {
            if (device == null) return;
            //重新打开设备（Close会去掉OnPacketArrival）：暂停期间内核排队的包随旧句柄丢弃，抓包线程空闲时StopCapture留下的停止请求也随之失效
            device.Close();
            Open();
            IsPauseFlag = false;
        }

        //Start与ReCapture同样打开设备：模式、超时与过滤器
        static void Open()
        {
            // The handler is attached before opening; ReadTimeout is 500 ms.
            device.OnPacketArrival += OnPacketArrival;
            device.Open(new DeviceConfiguration { Mode = CurrMode, ReadTimeout = 500 });
            // The filter is applied after Open and before StartCapture; in Start, an error from it
            // is caught and the capture is torn down.
            if (!string.IsNullOrEmpty(Filter)) device.Filter = Filter;
            device.StartCapture();
        }

        public static void Stop()
        {
            // The pause flag is cleared even when no device is open.
            IsPauseFlag = false;
            if (device == null) return;
            // The handler is detached first so no packet reaches AddPacket during shutdown.
            device.OnPacketArrival -= OnPacketArrival;
            StopCapture();
            device.Close();
            device = null;
        }

        static void StopCapture()
        {
            // Errors are logged rather than thrown, so Stop still closes the device.
            try
            {
                device.StopCapture();
            }
            catch (Exception e)
            {
                LogWriter.W("停止抓包错误：" + e.Message);
            }
        }

        //重新抓包
        public static void ReStar()
        {
            Stop();
            // When restarting fails, the UI is switched back to its not-capturing state.
            if (!Start(devIndex)) UICaptureConfig?.Invoke(false, false);
        }

        /// <summary>
        /// Runs on the capture thread, not the UI thread.
        /// </summary>
        static void OnPacketArrival(object sender, PacketCapture e) => AddPacket(e.GetPacket());

        /// <summary>
        /// 清空数据，未保存时询问；返回false表示取消
        /// </summary>
        public static bool ClearData()
        {
            // Asks only when there is unsaved, non-empty data and a host window; without Host the
            // data is cleared silently.
            if (!IsSaved && CurrPacketList.Count > 0 && Host != null && !AskClear()) return false;
            lock (CurrPacketList) CurrPacketList.Clear();
            // Row posts still queued from before this point see a different generation and are
            // discarded.
            generation++;
            CurrSelectedPacket = null;
            IsSaved = true;
            File = null;
            PacketStatisticsManager.Clear();
            // Grid, tree and hex view are cleared directly on the calling thread.
            grdProtocol?.Rows.Clear();
            treeProtocol?.Nodes.Clear();
            hexEditor?.LoadData(new byte[0]);
            ShowTotalCountHandler?.Invoke();
            return true;
        }

        static bool AskClear() => NMessageBox.Show(Host as Window, "当前数据尚未保存，是否清空？", "NetAnalyzer提示", NMessageButton.OkCancel) == NDialogResult.OK;
        #endregion

        #region 数据包文件
        /// <summary>
        /// 后台读取pcap(*.cp)文件，错误显示在状态栏
        /// </summary>
        public static void PacketFileRead(string path)
        {
            CaptureFileReaderDevice reader;
            try
            {
                // A file that cannot be opened is reported before anything is cleared, so current
                // data survives.
                reader = new CaptureFileReaderDevice(path);
                reader.Open();
            }
            catch (Exception e)
            {
                ShowStatus?.Invoke("打开文件失败：" + e.Message);
                LogWriter.W("打开文件失败：" + path + " " + e.Message);
                return;
            }
            // If the user refuses to clear, the reader is closed and the loaded data is kept.
            if (!ClearData())
            {
                reader.Close();
                return;
            }
            OpenFileCancel = false;
            // The file joins the recent list before reading starts, even if reading later fails.
            FileManager.AddOrMoveFrist(path);
            // Position begins at 24 for the pcap global header; each record adds its data length
            // plus a 16-byte record header, so a 1000-byte packet adds 1016.
            long size = new FileInfo(path).Length, pos = 24;
            using (var br = new BinaryReader(System.IO.File.OpenRead(path)))
                PacketStatisticsManager.FileType = br.ReadUInt32() == 0x0A0D0D0A ? "pcapng" : "pcap";
            UICaptureConfig?.Invoke(true, true);
            // Progress is counted in KiB: a 2 MiB file sets the maximum to 2048.
            ShowProgerssBar?.Invoke(true, true, (uint)(size >> 10));
            worker = new Thread(() =>
            {
                try
                {
                    GetPacketStatus status = GetPacketStatus.PacketRead;
                    // The loop ends on cancel, end of file or an error status; packets read so far
                    // stay in the list.
                    while (!OpenFileCancel && (status = reader.GetNextPacket(out PacketCapture e)) == GetPacketStatus.PacketRead)
                    {
                        RawCapture raw = e.GetPacket();
                        AddPacket(raw);
                        pos += raw.Data.Length + 16;
                        // The progress bar is refreshed once every 200 packets to limit UI calls.
                        if (CurrPacketList.Count % 200 == 0) ShowProgerssBar?.Invoke(true, false, (uint)(pos >> 10));
                    }
                    //文件截断等读取错误：已读的包保留，错误同其他读取错误显示
                    if (status == GetPacketStatus.Error) throw new IOException(reader.LastError);
                    ShowStatus?.Invoke("已打开文件：" + path + "  数据包：" + CurrPacketList.Count + (OpenFileCancel ? "（已中断）" : ""));
                }
                catch (Exception ex)
                {
                    ShowStatus?.Invoke("读取文件错误：" + ex.Message);
                    LogWriter.W("读取文件错误：" + path + " " + ex.Message);
                }
                finally
                {
                    // Runs after success, error or cancel alike: closes the reader, marks the file
                    // as current and saved, hides the progress bar and unlocks the UI.
                    reader.Close();
                    File = path;
                    IsSaved = true;
                    ShowProgerssBar?.Invoke(false, false, 0);
                    ShowTotalCountHandler?.Invoke();
                    UICaptureConfig?.Invoke(false, false);
                }
            }) { IsBackground = true };
            worker.Start();
        }

        public static void PackeFileSave(string path)
        {
            try
            {
                RawCapture[] list;
                // Written from a copy taken under the lock, so capture can keep appending while
                // the file is written.
                lock (CurrPacketList) list = CurrPacketList.ToArray();
                WritePcap(list, path);
                File = path;
                IsSaved = true;
                // On failure none of File, IsSaved or the recent list change.
                FileManager.AddOrMoveFrist(path);
                ShowStatus?.Invoke("已保存文件：" + path);
            }
            catch (Exception e)
            {
                ShowStatus?.Invoke("保存文件失败：" + e.Message);
                LogWriter.W("保存文件失败：" + path + " " + e.Message);
            }
        }

        internal static void WritePcap(IList<RawCapture> list, string path)
        {
            using (var writer = new CaptureFileWriterDevice(path, FileMode.Create))
            {
                // The first packet's link-layer type is used for the whole file; an empty list
                // writes an Ethernet file with no packets.
                writer.Open(new DeviceConfiguration { LinkLayerType = list.Count > 0 ? list[0].LinkLayerType : LinkLayers.Ethernet });
                foreach (RawCapture raw in list) writer.Write(raw);
            }
        }
        #endregion

        #region 数据包列表
        internal static void AddPacket(RawCapture raw)
        {
            int no;
            lock (CurrPacketList)
            {
                CurrPacketList.Add(raw);
                // The count after adding is the 1-based frame number shown in grid column 0, which
                // Connsion converts back with -1.
                no = CurrPacketList.Count;
            }
            IsSaved = false;
            //每个包只解析一次，统计与表格行共用
            Packet p = Parse(raw);
            PacketStatisticsManager.Add(raw, p);
            // Without a grid only the list and statistics are updated.
            if (grdProtocol != null) AddRow(raw, p, no);
        }

        //行：编号 协议 时间 源 目的 信息；Tag为各层协议名
        static void AddRow(RawCapture raw, Packet p, int no)
        {
            List<string> names;
            object[] cells = RowCells(raw, p, no, out names);
            // Copied on the capture thread so the UI thread can detect a ClearData that happened
            // in between.
            int gen = generation;
            //异步到界面线程，抓包线程不等待界面
            grdProtocol.BeginInvoke(new Action(() =>
            {
                if (gen != generation) return;
                // Rows.Add returns the new row's index, used for the Tag and for scrolling.
                int i = grdProtocol.Rows.Add(cells);
                grdProtocol.Rows[i].Tag = names;
                if (Config.Common.IsAutoScrollingEnd) grdProtocol.FirstDisplayedScrollingRowIndex = i;
                ShowTotalCountHandler?.Invoke();
            }));
        }

        internal static object[] RowCells(RawCapture raw, Packet p, int no, out List<string> names)
        {
            names = new List<string>();
            // Layer names come from type names: EthernetPacket gives ETHERNET, TcpPacket gives
            // TCP.
            for (Packet q = p; q != null; q = q.PayloadPacket) names.Add(q.GetType().Name.Replace("Packet", "").ToUpper());
            //内置表没有名称的端口（RTP按载荷识别，不按端口）用端口编辑器保存的名称
            var t = p?.Extract<TransportPacket>();
            // The TCP table is used for TCP; any other case, including no transport layer, uses
            // the UDP table.
            var saved = t is TcpPacket ? PacketTools.DicAppType.TcpLst : PacketTools.DicAppType.UdpLst;
            string app = AppName(p);
            // A saved name replaces a null or RTP result only when there is payload; the
            // destination port wins. Example: UDP 5004→6000 found as RTP, with 6000 saved, takes
            // the saved name.
            if ((app ?? "RTP") == "RTP" && t?.PayloadDataSegment?.Length > 0 && (saved.TryGetValue(t.DestinationPort, out string s) || saved.TryGetValue(t.SourcePort, out s))) app = s;
            // The application name goes last, so it becomes the Protocol column.
            if (app != null) names.Add(app);
            var ip = p?.Extract<IPPacket>();
            var arp = p?.Extract<ArpPacket>();
            var tcp = p?.Extract<TcpPacket>();
            var udp = p?.Extract<UdpPacket>();
            // Without IP, ARP or transport details, the info column shows the frame size in bytes.
            string src = "", dst = "", info = raw.Data.Length + " bytes";
            if (ip != null)
            {
                src = ip.SourceAddress.ToString();
                dst = ip.DestinationAddress.ToString();
            }
            else if (arp != null)
            {
                src = arp.SenderProtocolAddress.ToString();
                dst = arp.TargetProtocolAddress.ToString();
                // Requests read "Who has X? Tell Y"; every other operation is shown as a reply
                // with the sender's MAC address.
                info = arp.Operation == ArpOperation.Request ? $"Who has {dst}? Tell {src}" : $"{src} is at {arp.SenderHardwareAddress}";
            }
            else if (p is EthernetPacket eth)
            {
                // Ethernet frames without IP or ARP show MAC addresses instead.
                src = eth.SourceHardwareAddress.ToString();
                dst = eth.DestinationHardwareAddress.ToString();
            }
            if (tcp != null)
            {
                src += " [" + tcp.SourcePort + "]";
                dst += " [" + tcp.DestinationPort + "]";
                info = $"{tcp.SourcePort} → {tcp.DestinationPort} [{TcpFlags(tcp)}] Seq={tcp.SequenceNumber} Ack={tcp.AcknowledgmentNumber} Win={tcp.WindowSize} Len={tcp.PayloadDataSegment?.Length ?? 0}";
            }
            else if (udp != null)
            {
                src += " [" + udp.SourcePort + "]";
                dst += " [" + udp.DestinationPort + "]";
                info = $"{udp.SourcePort} → {udp.DestinationPort} Len={udp.PayloadDataSegment?.Length ?? 0}";
            }
            // The deepest layer names the Protocol column; when parsing failed and names is empty,
            // the link-layer type is used.
            string protocol = names.Count > 0 ? names[names.Count - 1] : raw.LinkLayerType.ToString();
            // Time is converted to local time with microseconds, for example 14:03:07.123456.
            return new object[] { no, protocol, raw.Timeval.Date.ToLocalTime().ToString("HH:mm:ss.ffffff"), src, dst, info };
        }

        //端口 -> 应用层协议（文本命令行协议的名称同LanguageMode字段，其余见PacketTracer.Apps）
        static readonly Dictionary<int, string> appPorts = new Dictionary<int, string>
        {
            { 53, "DNS" }, { 520, "RIP" }, { 80, "HTTP" }, { 8080, "HTTP" }, { 21, "FTP" }, { 25, "SMTP" }, { 110, "POP3" }, { 1900, "SSDP" },
            { 5060, "SIP" }, { 554, "RTSP" }, { 2427, "MGCP" }, { 2727, "MGCP" }, { 119, "NNTP" }, { 70, "Gopher" }, { 143, "IMAP" }, { 109, "POP" },
            { 587, "ESMTP" }, { 1863, "MSNMS" }, { 631, "IPP" }, { 2501, "Kismet" },
            { 67, "DHCP" }, { 68, "DHCP" }, { 179, "BGP" }, { 23, "Telnet" }, { 521, "RIPng" }, { 8000, "QQ" }, { 3288, "COPS" }, { 1973, "DCAP" },
            { 49, "TACACS" }, { 3478, "STUN" }, { 6069, "TRIP" }, { 848, "GDOI" }, { 654, "AODV" }, { 7, "Echo" }
        };

        /// <summary>
        /// Returns null when there is no application payload. Otherwise the destination port is
        /// checked before the source port, QQ is refused over TCP, and the RTP check comes last.
        /// </summary>
        internal static string AppName(Packet p)
        {
            var t = p?.Extract<TransportPacket>();
            byte[] d = PacketTracer.AppData(t);
            if (d == null || d.Length == 0) return null;
            //QQ只在UDP 8000（017按UDP报文解析），TCP 8000多为HTTP
            return (appPorts.TryGetValue(t.DestinationPort, out string name) || appPorts.TryGetValue(t.SourcePort, out name)) && !(name == "QQ" && t is TcpPacket) ? name : PacketTracer.IsRtp(t, d) ? "RTP" : null;
        }

        /// <summary>
        /// Any parse exception gives null, so every caller must accept a null packet.
        /// </summary>
        public static Packet Parse(RawCapture raw)
        {
            try
            {
                //各层逐一解析，PacketDotNet解析出错的一层之后留作字节（交给ZalnetecProtocol）
                return PacketTracer.Settle(Packet.ParsePacket(raw.LinkLayerType, raw.Data));
            }
            catch (Exception)
            {
                return null;
            }
        }

        //如 "ACK SYN"
        public static string TcpFlags(TcpPacket t)
        {
            // Flags are listed in a fixed order, URG ACK PSH RST SYN FIN; a segment with none
            // gives an empty string.
            var f = new List<string>();
            if (t.Urgent) f.Add("URG");
            if (t.Acknowledgment) f.Add("ACK");
            if (t.Push) f.Add("PSH");
            if (t.Reset) f.Add("RST");
            if (t.Synchronize) f.Add("SYN");
            if (t.Finished) f.Add("FIN");
            return string.Join(" ", f);
        }
        #endregion
    }
}
