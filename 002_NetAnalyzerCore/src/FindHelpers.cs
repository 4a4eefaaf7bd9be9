/*
 * Supplies suggestion values for the find window and replays the last numeric conversion.
 * AutoSuggest parses a copy of all captured packets on each read of addressList or portList and
 * returns their distinct values as strings. ConvertRegister stores a handler with its sender and
 * arguments so CvrtClick can run it again. CvrtClick does nothing until something has been
 * registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PacketDotNet;
using SharpPcap;

namespace NetAnalyzer.Core
{
    /// <summary>
    /// 查找窗口的输入提示：协议名，以及当前数据包中出现过的地址和端口
    /// </summary>
    public static class AutoSuggest
    {
        public static string[] serachProtocolType = { "ETHERNET", "ARP", "IPV4", "IPV6", "TCP", "UDP", "ICMPV4", "ICMPV6", "IGMPV2", "DNS", "RIP", "HTTP", "FTP", "SMTP", "POP3", "SSDP" };

        /// <summary>
        /// Recomputed on every access, which parses every packet again; packets without IP add
        /// nothing.
        /// </summary>
        public static List<string> addressList => Select(p => { var ip = p.Extract<IPPacket>(); return ip == null ? new object[0] : new object[] { ip.SourceAddress, ip.DestinationAddress }; });

        /// <summary>
        /// Only packets with a transport layer add ports; ports are matched by their text form.
        /// </summary>
        public static List<string> portList => Select(p => { var t = p.Extract<TransportPacket>(); return t == null ? new object[0] : new object[] { t.SourcePort, t.DestinationPort }; });

        static List<string> Select(Func<Packet, object[]> values)
        {
            RawCapture[] list;
            lock (PacketCaptureManager.CurrPacketList) list = PacketCaptureManager.CurrPacketList.ToArray();
            // Packets that fail to parse are skipped, and Distinct keeps the first appearance of
            // each value.
            return list.Select(PacketCaptureManager.Parse).Where(p => p != null).SelectMany(values).Select(v => v.ToString()).Distinct().ToList();
        }
    }

    /// <summary>
    /// 记住最近一次数值转换，“转换下一个”时重复执行
    /// </summary>
    public static class ConvertRegister
    {
        //显示当前转换方式（Fluent.TextBox）
        public static System.Windows.Controls.TextBox TxtModel;
        static CvrtRegisterClickHandler handler;
        static object sender;
        static EventArgs args;

        public static bool Registered => handler != null;

        /// <summary>
        /// Replaces any earlier registration. The label shown is the sender's Header property, else
        /// its Text property, else the handler's method name.
        /// </summary>
        public static void CvrtClickReg(CvrtRegisterClickHandler h, object s, EventArgs e)
        {
            handler = h;
            sender = s;
            args = e;
            //菜单项的标题，否则为方法名
            if (TxtModel != null) TxtModel.Text = (s?.GetType().GetProperty("Header")?.GetValue(s) ?? s?.GetType().GetProperty("Text")?.GetValue(s) ?? h.Method.Name).ToString();
        }

        public static void CvrtClick() => handler?.Invoke(sender, args);
    }
}
