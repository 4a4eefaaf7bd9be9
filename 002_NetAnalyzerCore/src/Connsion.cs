/*
 * Finds every captured packet that belongs to the same conversation as one chosen packet. The grid
 * overload turns a table row into a packet index, and the internal overload copies the shared
 * capture list. It then builds a ConnIDbyIPPort for the chosen packet and for each candidate, and
 * keeps the candidates whose Match succeeds for the requested ConnectionType. TcpViewrManager only
 * holds the window, grid and status hooks used by the TCP stream view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using PacketDotNet;
using SharpPcap;

namespace NetAnalyzer.Core
{
    /// <summary>
    /// None returns only the chosen packet; MultiTCP, MultiUDP and MultiHTTP compare hosts but not
    /// ports; ARP and ICMP compare hosts and protocol; every other value also compares the port
    /// pair.
    /// </summary>
    public enum ConnectionType { TCPorUDP, ARP, ICMP, None, MultiTCP, MultiUDP, MultiHTTP, TcpUdpIP }

    /// <summary>
    /// 连接（会话）查找
    /// </summary>
    public static class Connsion
    {
        /// <summary>
        /// 与表格中rowIndex行的数据包属于同一连接的数据包（第0列为从1开始的帧号）
        /// </summary>
        public static List<RawCapture> GetConnectionList(int rowIndex, ConnectionType type, DataGridView grid)
        {
            if (rowIndex < 0 || rowIndex >= grid.Rows.Count) return new List<RawCapture>();
            // Column 0 holds the 1-based frame number, so frame 5 becomes list index 4; a row
            // outside the grid yields an empty list.
            return GetConnectionList(System.Convert.ToInt32(grid.Rows[rowIndex].Cells[0].Value) - 1, type);
        }

        internal static List<RawCapture> GetConnectionList(int index, ConnectionType type)
        {
            RawCapture[] list;
            // The capture thread appends to this list under the same lock, so filtering runs on a
            // copy taken while holding it.
            lock (PacketCaptureManager.CurrPacketList) list = PacketCaptureManager.CurrPacketList.ToArray();
            if (index < 0 || index >= list.Length) return new List<RawCapture>();
            if (type == ConnectionType.None) return new List<RawCapture> { list[index] };
            var id = new ConnIDbyIPPort(list[index]);
            return list.Where(r => id.Match(new ConnIDbyIPPort(r), type)).ToList();
        }
    }

    /// <summary>
    /// 连接标识：协议、两端地址与端口
    /// </summary>
    public class ConnIDbyIPPort
    {
        //TCP UDP ARP ICMP 或IP协议名
        public string Protocol;
        public string SrcIP, DstIP;
        public int SrcPort, DstPort;

        /// <summary>
        /// A packet that does not parse, or has neither ARP nor IP, leaves every field null or 0,
        /// and Match then rejects it. ARP is checked first.
        /// </summary>
        public ConnIDbyIPPort(RawCapture raw)
        {
            Packet p = PacketCaptureManager.Parse(raw);
            var ip = p?.Extract<IPPacket>();
            var arp = p?.Extract<ArpPacket>();
            var t = p?.Extract<TransportPacket>();
            if (arp != null)
            {
                Protocol = "ARP";
                SrcIP = arp.SenderProtocolAddress.ToString();
                DstIP = arp.TargetProtocolAddress.ToString();
            }
            else if (ip != null)
            {
                SrcIP = ip.SourceAddress.ToString();
                DstIP = ip.DestinationAddress.ToString();
                // TCP and UDP are named by transport type, ICMPv4 and ICMPv6 share the name ICMP,
                // and any other IP payload takes the enum name of its protocol.
                Protocol = t is TcpPacket ? "TCP" : t is UdpPacket ? "UDP" : ip.Protocol == PacketDotNet.ProtocolType.Icmp || ip.Protocol == PacketDotNet.ProtocolType.IcmpV6 ? "ICMP" : ip.Protocol.ToString();
                if (t != null)
                {
                    SrcPort = t.SourcePort;
                    DstPort = t.DestinationPort;
                }
            }
        }

        //两端相同（不分方向）
        static bool Same(string a1, string b1, string a2, string b2) => a1 == a2 && b1 == b2 || a1 == b2 && b1 == a2;

        internal bool Match(ConnIDbyIPPort o, ConnectionType type)
        {
            // Addresses are compared in either direction, so a request and its reply belong
            // together. An identifier without addresses matches nothing.
            if (SrcIP == null || !Same(SrcIP, DstIP, o.SrcIP, o.DstIP)) return false;
            switch (type)
            {
                case ConnectionType.MultiTCP:
                    return o.Protocol == "TCP";
                case ConnectionType.MultiUDP:
                    return o.Protocol == "UDP";
                case ConnectionType.MultiHTTP:
                    // Counts TCP between the same two hosts when either side uses port 80 or 8080.
                    return o.Protocol == "TCP" && new[] { 80, 8080 }.Any(h => o.SrcPort == h || o.DstPort == h);
                case ConnectionType.ARP:
                case ConnectionType.ICMP:
                    return o.Protocol == Protocol;
                default:
                    return o.Protocol == Protocol && Same(SrcIP + ":" + SrcPort, DstIP + ":" + DstPort, o.SrcIP + ":" + o.SrcPort, o.DstIP + ":" + o.DstPort);
            }
        }
    }

    /// <summary>
    /// TCP流查看使用的界面挂接
    /// </summary>
    public static class TcpViewrManager
    {
        public static Window Host;
        public static DataGridView grdProtocol;
        public static OptionHandlerStr ShowStatus;
    }
}
