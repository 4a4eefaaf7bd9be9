/*
 * Accumulates traffic statistics for each captured packet and builds on-demand views from the
 * retained capture list. Add classifies a frame as IP (then TCP, UDP, ICMP/ICMPv6, IGMP or other
 * IP), ARP, or other, and adds its frame length to the matching counters under one lock. It
 * forwards TCP and UDP to PacketTransferManager and ARP to PacketArpManger. GetHostList and
 * GetPacketLine re-parse a copy of PacketCaptureManager.CurrPacketList, while GetPacketCountInfo
 * reads the counters directly. Clear resets the counters, text fields, host lists, transfer table
 * and ARP table together.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using PacketDotNet;
using SharpPcap;

namespace NetAnalyzer.Core
{
    /// <summary>
    /// 流量统计（数据包到达时累计，校验和错误记为无效包）
    /// </summary>
    public static class PacketStatisticsManager
    {
        /// <summary>
        /// Packet counters, each paired with the byte total at the same position on the next line
        /// (TcpCount with TcpPacket, OtherCount with OtherPakcet). Byte totals add the captured
        /// frame length of every packet, not the IP length or the payload. OtherCount holds frames
        /// that are neither IP nor ARP, and OtheronIPCount holds IP packets of any protocol not
        /// counted separately. The error counts are subsets of ToIPCount, TcpCount and UdpCount.
        /// </summary>
        public static int ToatalCount, ToIPCount, ToIPErrCount, TcpCount, TcpErrorCount, UdpCount, UdpErrorCount, ArpCount, IcmpCount, igmpCount, OtherCount, OtheronIPCount;
        public static long TotalLength, ToIPLength, ToIPErrLength, TcpPacket, TcpErrorSize, UdpPacket, UdpErrorSize, ArpPacket, IcmpPacket, igmpPacket, OtherPakcet, OtheronIPPacket;
        public static string Filter, OSInfo, Device, HardwareInfo, SoftwareInfo, FileType;
        /// <summary>
        /// HostList and HostValueList are index-aligned: HostValueList[i] is the packet count for
        /// HostList[i]. GetHostList and Clear replace both with new lists rather than editing them.
        /// </summary>
        public static List<HostItem> HostList = new List<HostItem>();
        //与HostList对应的数据包个数
        public static List<int> HostValueList = new List<int>();
        /// <summary>
        /// Shared by Add and Clear, so a reset cannot fall between the increments made for one
        /// packet.
        /// </summary>
        static readonly object locker = new object();

        /// <summary>
        /// p may be null; the ?. calls then leave ip and arp null, so the frame counts only in the
        /// totals and under Other. Exactly one category branch runs per packet, and IP takes
        /// precedence over ARP.
        /// </summary>
        internal static void Add(RawCapture raw, Packet p)
        {
            int len = raw.Data.Length;
            var ip = p?.Extract<IPPacket>();
            var arp = p?.Extract<PacketDotNet.ArpPacket>();
            lock (locker)
            {
                ToatalCount++;
                TotalLength += len;
                if (ip != null)
                {
                    ToIPCount++;
                    ToIPLength += len;
                    if (ip is IPv4Packet v4 && !v4.ValidIPChecksum)
                    {
                        ToIPErrCount++;
                        ToIPErrLength += len;
                    }
                    // TCP is tested first; a packet counts as UDP only when no TCP layer was
                    // found.
                    var tcp = ip.Extract<PacketDotNet.TcpPacket>();
                    var udp = ip.Extract<PacketDotNet.UdpPacket>();
                    if (tcp != null)
                    {
                        // A packet with a bad checksum still counts in TcpCount and TcpPacket, and
                        // the error counters are added on top. PacketTransferManager gets the
                        // payload length (0 when there is no payload segment), the frame length
                        // and the error flag.
                        bool err = !tcp.ValidTcpChecksum;
                        TcpCount++;
                        TcpPacket += len;
                        if (err) { TcpErrorCount++; TcpErrorSize += len; }
                        PacketTransferManager.Add(ip, "TCP", tcp.SourcePort, tcp.PayloadDataSegment?.Length ?? 0, len, err);
                    }
                    else if (udp != null)
                    {
                        //IPv4下校验和为0表示未使用
                        bool err = udp.Checksum != 0 && !udp.ValidUdpChecksum;
                        // As with TCP, error packets stay in UdpCount and UdpPacket as well as in
                        // the error counters.
                        UdpCount++;
                        UdpPacket += len;
                        if (err) { UdpErrorCount++; UdpErrorSize += len; }
                        PacketTransferManager.Add(ip, "UDP", udp.SourcePort, udp.PayloadDataSegment?.Length ?? 0, len, err);
                    }
                    else if (ip.Protocol == PacketDotNet.ProtocolType.Icmp || ip.Protocol == PacketDotNet.ProtocolType.IcmpV6)
                    {
                        IcmpCount++;
                        IcmpPacket += len;
                    }
                    else if (ip.Protocol == PacketDotNet.ProtocolType.Igmp)
                    {
                        igmpCount++;
                        igmpPacket += len;
                    }
                    else
                    {
                        OtheronIPCount++;
                        OtheronIPPacket += len;
                    }
                }
                else if (arp != null)
                {
                    ArpCount++;
                    ArpPacket += len;
                    // ARP frames reach the ARP table only through this branch, that is, only when
                    // no IP layer was found.
                    PacketArpManger.Add(arp);
                }
                else
                {
                    OtherCount++;
                    OtherPakcet += len;
                }
            }
        }

        /// <summary>
        /// Reflection picks every public static field of this class whose type is a value type or
        /// string. Ints and longs become 0 through Activator.CreateInstance, and strings become
        /// null. The private locker and the list fields do not match, so the lists are replaced
        /// explicitly below. A counter added later is reset too, as long as it is public.
        /// </summary>
        internal static void Clear()
        {
            lock (locker)
            {
                //计数清零，文本信息置空
                foreach (var f in typeof(PacketStatisticsManager).GetFields().Where(f => f.FieldType.IsValueType || f.FieldType == typeof(string)))
                    f.SetValue(null, f.FieldType == typeof(string) ? null : Activator.CreateInstance(f.FieldType));
                HostList = new List<HostItem>();
                HostValueList = new List<int>();
                // The tables are cleared inside the same lock that Add holds while writing to
                // them, so no packet is half-recorded across a reset.
                PacketTransferManager.buffer.Clear();
                PacketArpManger.ArpList.Clear();
            }
        }

        /// <summary>
        /// 主机连接关系（按协议，不分方向），填充HostList与HostValueList
        /// </summary>
        public static void GetHostList()
        {
            // Results are built in local lists and assigned only at the end, so the two public
            // lists always change together.
            var hosts = new List<HostItem>();
            var values = new List<int>();
            var index = new Dictionary<string, int>();
            // Re-parses every stored packet on each call instead of using data from Add, so the
            // cost grows with the capture size.
            foreach (RawCapture raw in Snapshot())
            {
                Packet p = PacketCaptureManager.Parse(raw);
                var ip = p?.Extract<IPPacket>();
                var arp = p?.Extract<PacketDotNet.ArpPacket>();
                HostItem h;
                if (ip != null) h = new HostItem { SrcAddr = ip.SourceAddress.ToString(), DstAddr = ip.DestinationAddress.ToString(), ProtocolType = "IP" };
                else if (arp != null) h = new HostItem { SrcAddr = arp.SenderProtocolAddress.ToString(), DstAddr = arp.TargetProtocolAddress.ToString(), ProtocolType = "ARP" };
                else continue;
                string key = (string.CompareOrdinal(h.SrcAddr, h.DstAddr) < 0 ? h.SrcAddr + "-" + h.DstAddr : h.DstAddr + "-" + h.SrcAddr) + h.ProtocolType;
                if (!index.TryGetValue(key, out int i))
                {
                    // A new pair gets the next index and a zero count, which keeps hosts and
                    // values aligned.
                    index[key] = i = hosts.Count;
                    hosts.Add(h);
                    values.Add(0);
                }
                values[i]++;
            }
            HostList = hosts;
            HostValueList = values;
        }

        /// <summary>
        /// 流量随时间的变化（最多约50个时间段），没有数据时返回null
        /// </summary>
        public static List<PacketTimeItem> GetPacketLine()
        {
            // Sums bytes per time bucket, not packets. The time span is measured from the first to
            // the last entry in the stored order.
            RawCapture[] list = Snapshot();
            if (list.Length == 0) return null;
            DateTime start = list[0].Timeval.Date;
            // The bucket width is the span divided by 50, rounded up to whole seconds, and at
            // least 1 second. Example: a 120 s span gives 2.4, rounded up to 3, so there are
            // buckets 0 to 40 (41 in all). A 30 s span gives 1 s buckets, and a single packet
            // gives one bucket.
            double step = Math.Max(1, Math.Ceiling((list[list.Length - 1].Timeval.Date - start).TotalSeconds / 50));
            var result = new List<PacketTimeItem>();
            foreach (RawCapture raw in list)
            {
                // The bucket index is elapsed seconds divided by the width, truncated, and a
                // packet earlier than the first is put in bucket 0. Example: 7 s after start with
                // width 3 falls in bucket 2. The loop below adds every missing bucket up to k,
                // empty ones included, each timed at start plus index times width, so the list has
                // no gaps.
                int k = Math.Max(0, (int)((raw.Timeval.Date - start).TotalSeconds / step));
                while (result.Count <= k) result.Add(new PacketTimeItem { Time = start.AddSeconds(result.Count * step) });
                result[k].Value += raw.Data.Length;
            }
            return result;
        }

        /// <summary>
        /// 各协议数据量与个数
        /// </summary>
        public static List<StatisticsItem> GetPacketCountInfo()
        {
            // Built from the counters that Add fills. The "ip" row holds only IP packets of other
            // protocols, not all IP traffic, and error counts are not reported here.
            return new List<StatisticsItem>
            {
                new StatisticsItem { name = "tcp", Size = TcpPacket, Count = TcpCount },
                new StatisticsItem { name = "udp", Size = UdpPacket, Count = UdpCount },
                new StatisticsItem { name = "icmp", Size = IcmpPacket, Count = IcmpCount },
                new StatisticsItem { name = "igmp", Size = igmpPacket, Count = igmpCount },
                new StatisticsItem { name = "ip", Size = OtheronIPPacket, Count = OtheronIPCount },
                new StatisticsItem { name = "arp", Size = ArpPacket, Count = ArpCount },
                new StatisticsItem { name = "other", Size = OtherPakcet, Count = OtherCount },
            };
        }

        /// <summary>
        /// Copies the list while locked on the list object itself, so callers can parse the copy
        /// without holding that lock.
        /// </summary>
        static RawCapture[] Snapshot()
        {
            lock (PacketCaptureManager.CurrPacketList) return PacketCaptureManager.CurrPacketList.ToArray();
        }
    }

    /// <summary>
    /// 主机之间的TCP/UDP传输统计
    /// </summary>
    public static class PacketTransferManager
    {
        /// <summary>
        /// One entry per host pair and protocol, keyed by the direction of the first packet seen.
        /// Packets going the other way are added to the Dst fields of that same entry.
        /// </summary>
        public static ConcurrentDictionary<PacketTransferFlag, PacketTransferItem> buffer = new ConcurrentDictionary<PacketTransferFlag, PacketTransferItem>();

        /// <summary>
        /// Called from PacketStatisticsManager.Add while its lock is held. srcPort is always the
        /// sending port of this packet, whichever side it is recorded on.
        /// </summary>
        internal static void Add(IPPacket ip, string protocol, ushort srcPort, int payload, int len, bool err)
        {
            string s = ip.SourceAddress.ToString(), d = ip.DestinationAddress.ToString();
            //反方向已存在时记为目的端
            bool isSrc = !buffer.TryGetValue(new PacketTransferFlag { SrcIP = d, DstIP = s, Protocol = protocol }, out PacketTransferItem item) || s == d;
            // isSrc is true when no entry exists under the reversed key, or when source equals
            // destination. Example: the first A-to-B packet creates entry (A,B) on the Src side. A
            // B-to-A reply looks up (A,B), finds it, and is recorded on the Dst side.
            if (isSrc)
            {
                item = buffer.GetOrAdd(new PacketTransferFlag { SrcIP = s, DstIP = d, Protocol = protocol }, k => new PacketTransferItem());
                item.SrcPacketCount++;
                item.SrcPacketSize += payload;
                item.SrcRawPacketSize += len;
                if (err) { item.SrcErrorPacketCount++; item.SrcErrorPacketSize += len; }
                // Ports are kept as distinct strings. Because the reverse direction records its
                // own source port into DstPortList, each list holds the ports of one side.
                if (!item.SrcPortList.Contains(srcPort.ToString())) item.SrcPortList.Add(srcPort.ToString());
            }
            else
            {
                // item is the entry found under the reversed key by the lookup above.
                item.DstPacketCount++;
                item.DstPacketSize += payload;
                item.DstRawPacketSize += len;
                if (err) { item.DstErrorPacketCount++; item.DstErrorPacketSize += len; }
                if (!item.DstPortList.Contains(srcPort.ToString())) item.DstPortList.Add(srcPort.ToString());
            }
        }
    }

    public class PacketTransferFlag
    {
        public string SrcIP { get; set; }
        public string DstIP { get; set; }
        public string Protocol { get; set; }
        public override bool Equals(object obj) => obj is PacketTransferFlag f && f.SrcIP == SrcIP && f.DstIP == DstIP && f.Protocol == Protocol;
        /// <summary>
        /// The hash is built from the same three strings that Equals compares, so equal flags hash
        /// alike, while (A,B) and (B,A) remain different keys.
        /// </summary>
        public override int GetHashCode() => (SrcIP + ">" + DstIP + ">" + Protocol).GetHashCode();
    }

    /// <summary>
    /// Src fields count packets in the first-seen direction and Dst fields the reverse. PacketSize
    /// sums payload bytes, RawPacketSize sums frame bytes, and ErrorPacketSize sums the frame bytes
    /// of packets with a bad checksum.
    /// </summary>
    public class PacketTransferItem
    {
        public int SrcPacketCount, DstPacketCount, SrcErrorPacketCount, DstErrorPacketCount;
        //有效载荷、原始数据、无效包数据量
        public long SrcPacketSize, DstPacketSize, SrcRawPacketSize, DstRawPacketSize, SrcErrorPacketSize, DstErrorPacketSize;
        public List<string> SrcPortList = new List<string>();
        public List<string> DstPortList = new List<string>();
    }

    /// <summary>
    /// ARP统计，按请求方IP
    /// </summary>
    public static class PacketArpManger
    {
        /// <summary>
        /// Keyed by the IP of the requesting host. Replies are filed under the host being answered.
        /// </summary>
        public static ConcurrentDictionary<string, PacketArpItem> ArpList = new ConcurrentDictionary<string, PacketArpItem>();

        internal static void Add(PacketDotNet.ArpPacket arp)
        {
            string sip = arp.SenderProtocolAddress.ToString(), tip = arp.TargetProtocolAddress.ToString();
            if (arp.Operation == ArpOperation.Request)
            {
                var item = ArpList.GetOrAdd(sip, k => new PacketArpItem { Ip = sip, Mac = arp.SenderHardwareAddress.ToString() });
                item.RequestList.AddOrUpdate(tip, 1, (k, v) => v + 1);
            }
            else if (arp.Operation == ArpOperation.Response)
            {
                // In a reply the target is the original requester. Its entry is created if
                // missing, and the replier is stored under its IP, replacing an earlier reply from
                // that IP with the latest MAC. An existing entry's own Mac is not updated.
                var item = ArpList.GetOrAdd(tip, k => new PacketArpItem { Ip = tip, Mac = arp.TargetHardwareAddress.ToString() });
                item.ReplyList[sip] = new PacketArpItem { Ip = sip, Mac = arp.SenderHardwareAddress.ToString() };
            }
        }
    }

    /// <summary>
    /// The PacketArpItem values placed in ReplyList carry only Ip and Mac; their own lists stay
    /// empty.
    /// </summary>
    public class PacketArpItem
    {
        public string Ip { get; set; }
        public string Mac { get; set; }
        //被请求的IP及次数
        public ConcurrentDictionary<string, int> RequestList = new ConcurrentDictionary<string, int>();
        //回复的主机
        public ConcurrentDictionary<string, PacketArpItem> ReplyList = new ConcurrentDictionary<string, PacketArpItem>();
    }

    public class HostItem
    {
        public string SrcAddr { get; set; }
        public string DstAddr { get; set; }
        //IP或ARP
        public string ProtocolType { get; set; }
    }

    /// <summary>
    /// One row from GetPacketCountInfo: Size is a byte total and Count a packet count.
    /// </summary>
    public class StatisticsItem
    {
        public string name { get; set; }
        public double Size { get; set; }
        public int Count { get; set; }
    }

    /// <summary>
    /// One bucket from GetPacketLine: Time is the bucket start and Value the sum of frame bytes in
    /// it.
    /// </summary>
    public class PacketTimeItem
    {
        public DateTime Time { get; set; }
        public double Value { get; set; }
    }
}
