/*
 * Shows the host relationship report. ShowRelationChart stamps today's date and asks
 * PacketStatisticsManager to build its host list. It then passes that list both to the host map
 * control and to DispayloadTop5. DispayloadTop5 turns the manager's packet counters into a
 * multi-line text summary, with byte totals formatted by FormatTools.GetPacketSize.
 */
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// CtrHostRel.xaml 的交互逻辑
    /// </summary>
    public partial class CtrHostRel : UserControl
    {
        public CtrHostRel()
        {
            InitializeComponent();
        }

        public void ShowRelationChart()
        {
            txtDocDate.Text = "时间：" + DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd");

            // GetHostList is called before HostList is read, so the chart and the summary both use
            // the list that call just produced.
            PacketStatisticsManager.GetHostList();
            List<HostItem> tmpList = PacketStatisticsManager.HostList;
            host.LoadHostMap(tmpList);
            DispayloadTop5(tmpList);
        }
        
        //显示地址统计详情
        public void DispayloadTop5(List<HostItem> tmpList)
        {
            // Only the host count comes from tmpList. Every packet and byte figure is read from
            // PacketStatisticsManager's static totals rather than computed from the listed hosts.
            string txt = "\r\n主机连接数：" + tmpList.Count.ToString() + " ，\r\n共有数据包：" +
                       PacketStatisticsManager.ToatalCount.ToString() +
                       "个 数据量：" + FormatTools.GetPacketSize(PacketStatisticsManager.TotalLength) +
                       "；\r\nIP数据包：" + PacketStatisticsManager.ToIPCount.ToString() +
                       "个 IP数据量：" + FormatTools.GetPacketSize(PacketStatisticsManager.ToIPLength) +
                       "；\r\nTCP数据包：" + PacketStatisticsManager.TcpCount.ToString() +
                       "个 TCP数据量：" + FormatTools.GetPacketSize(PacketStatisticsManager.TcpPacket) +
                       " 无效包：" + PacketStatisticsManager.TcpErrorCount.ToString() +
                       "个\r\nUDP数据包：" + PacketStatisticsManager.UdpCount.ToString() +
                       " 个 UDP数据量：" + FormatTools.GetPacketSize(PacketStatisticsManager.UdpPacket) +
                       " 无效包：" + PacketStatisticsManager.UdpErrorCount.ToString() +
                       " 个 ";
            txtStatis.Text = txt;
        }
    }
}
