/*
 * Fills a report panel describing traffic of one connection between two hosts. DisplayData takes
 * the connection key (protocol and both IPs) plus its counters. It colours the protocol badge,
 * writes a summary sentence with totals and payload ratio, and flags error packets with an icon.
 * It then fills the per-direction size and count labels, using PortStr to shorten each side's port
 * list.
 */
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// CtrTcpUdpBar.xaml 的交互逻辑
    /// </summary>
    public partial class CtrTcpUdpBar : UserControl
    {
        public CtrTcpUdpBar()
        {
            InitializeComponent();
        }

        public void DisplayData(PacketTransferFlag flag, PacketTransferItem Item)
        {
            txtProtocol.Text = flag.Protocol;
            // The comparison ignores case; every protocol other than TCP gets the blue styling.
            if (flag.Protocol.ToUpper() == "TCP")
            {
                txtProtocol.Foreground = Brushes.Green;
                brProtocol.BorderBrush = Brushes.Green;
            }
            else
            {
                txtProtocol.Foreground = Brushes.Blue;
                brProtocol.BorderBrush = Brushes.Blue;
            }
            txtSrcIP.Content = flag.SrcIP;
            txtDstIP.Content = flag.DstIP;
            // Ratio is combined payload over combined raw size, times 100, with two decimals: 300
            // payload bytes of 1200 raw gives "25.00". If both raw sizes are zero, the double
            // division is 0/0 and yields NaN rather than throwing.
            txtHeadInfo.Text = "主机 " + flag.SrcIP + " 与主机 " + flag.DstIP + " 之间使用 " + flag.Protocol + " 协议进行通讯。" +
                                String.Format("共发送数据包：{0}个，", Item.SrcPacketCount + Item.DstPacketCount) +
                                "数据总量 ：" + FormatTools.GetPacketSize(Item.SrcRawPacketSize + Item.DstRawPacketSize) + "，" +
                                flag.Protocol + "有效载荷数据：" + FormatTools.GetPacketSize(Item.SrcPacketSize + Item.DstPacketSize) + "，" +
                                "有效数据占比：" + (100d * (Item.SrcPacketSize + Item.DstPacketSize) / (Item.SrcRawPacketSize + Item.DstRawPacketSize)).ToString("f2") + "%。";
            // Error packets in either direction trigger the warning icon and the appended note.
            if (Item.SrcErrorPacketCount > 0 || Item.DstErrorPacketCount > 0)
            {
                imgInfo.Visibility = Visibility.Visible;
                txtHeadInfo.Text += " 【注意】当前连接存无效数据包。";
            }
            else
            {
                // Collapsing explicitly resets an icon left visible by an earlier call on the same
                // control.
                imgInfo.Visibility = Visibility.Collapsed;
            }
            txtSrcSize.Content = FormatTools.GetPacketSize(Item.SrcPacketSize);
            txtSrcCount.Content = Item.SrcPacketCount.ToString() + "个";
            txtSrcErrSize.Content = FormatTools.GetPacketSize(Item.SrcErrorPacketSize);
            txtSrcErrCount.Content = Item.SrcErrorPacketCount.ToString() + "个";
            txtDstSize.Content = FormatTools.GetPacketSize(Item.DstPacketSize);
            txtDstCount.Content = Item.DstPacketCount.ToString() + "个";
            txtDstErrSize.Content = FormatTools.GetPacketSize(Item.DstErrorPacketSize);
            txtDstErrCount.Content = Item.DstErrorPacketCount.ToString() + "个";

            txtSrcPortList.Text = PortStr(Item.SrcPortList);
            txtDstPortList.Text = PortStr(Item.DstPortList);
        }

        /// <summary>
        /// Joins at most the first five ports with commas and appends an ellipsis when more exist,
        /// so seven ports give "p1,p2,p3,p4,p5…" and an empty list gives an empty string.
        /// </summary>
        private string PortStr(List<string> portlist)
        {
            StringBuilder sb = new StringBuilder();
            int num = portlist.Count >= 5 ? 5 : portlist.Count;
            for (int i = 0; i < num; i++)
            {
                // The last shown entry is appended without a trailing comma.
                if (num - 1 == i)
                {
                    sb.Append(portlist[i]);
                    break;
                }

                sb.Append(portlist[i] + ",");
            }
            if (portlist.Count > 5)
            {
                sb.Append("…");
            }
            return sb.ToString();
        }
    }
}
