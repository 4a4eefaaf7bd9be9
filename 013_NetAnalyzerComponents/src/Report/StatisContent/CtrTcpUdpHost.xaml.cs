/*
 * Shows the statistics for one host-to-host TCP or UDP conversation. DisplayData fills the header
 * sentence, the size, count and error labels for each direction, and a short port list from a
 * PacketTransferItem. It then calls LoadChartPie. LoadChartBar separately rebuilds a two-series
 * column chart with its labels and axis formatters. Both chart methods clear and refill the same
 * collections and set DataContext to the control, so the XAML bindings read these public
 * properties.
 */
using LiveCharts;
using LiveCharts.Wpf;
using NetAnalyzer.Core;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// CtrTcpUdpHost.xaml 的交互逻辑
    /// </summary>
    public partial class CtrTcpUdpHost : UserControl
    {

        /// <summary>
        /// Divides each slice's Y value by 1024 and keeps two decimals, so 2048 bytes shows as
        /// "2.00KB". It is a field rather than a property, so it is handed straight to each
        /// PieSeries instead of being bound.
        /// </summary>
        private Func<ChartPoint, string> PielableFomatter;

        /// <summary>
        /// Reused across calls: LoadChartPie clears and refills this same instance instead of
        /// assigning a new one.
        /// </summary>
        public SeriesCollection PieSeriesCollection { get; set; } = new SeriesCollection();

        public SeriesCollection BarSeriesCollection { get; set; } = new SeriesCollection();


        public CtrTcpUdpHost()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sizes without "Raw" are the payload figures and "Raw" sizes are the totals, as the
        /// header sentence labels them. Both directions are summed for the header, and each
        /// direction also gets its own labels.
        /// </summary>
        public void DisplayData(PacketTransferFlag flag, PacketTransferItem Item)
        {
            this.txtProtocol.Text = flag.Protocol;
            // The comparison ignores case, so "tcp" is treated like "TCP". Any other protocol,
            // such as UDP, gets the blue styling.
            if (flag.Protocol.ToUpper() == "TCP")
            {
                this.txtProtocol.Foreground = System.Windows.Media.Brushes.Green;
                this.brProtocol.BorderBrush = System.Windows.Media.Brushes.Green;
            }
            else
            {
                this.txtProtocol.Foreground = System.Windows.Media.Brushes.Blue;
                this.brProtocol.BorderBrush = System.Windows.Media.Brushes.Blue;
            }

            this.txtSrcIP.Content = flag.SrcIP;
            this.txtDstIP.Content = flag.DstIP;
            // The payload share is payload total divided by raw total times 100. For example, 750
            // payload bytes over 1000 raw bytes gives "75.00%". When both raw totals are zero, the
            // double division gives NaN, which then appears in the text.
            this.txtHeadInfo.Text = " ● 主机 " + flag.SrcIP + " 与主机 " + flag.DstIP + " 之间使用 " +
                flag.Protocol + " 协议进行通讯。" + string.Format("共发送数据包：{0}个，", Item.SrcPacketCount + Item.DstPacketCount) +
               "数据总量 ：" + Unitls.FormatTools.GetPacketSize(Item.SrcRawPacketSize + Item.DstRawPacketSize) +
               "，" + flag.Protocol + "有效载荷数据：" + Unitls.FormatTools.GetPacketSize(Item.SrcPacketSize + Item.DstPacketSize)

               + "，有效数据占比：" + ((((double)(Item.SrcPacketSize + Item.DstPacketSize)) /
               ((double)(Item.SrcRawPacketSize + Item.DstRawPacketSize))) * 100).ToString("f2") + "%。" +
               "\r\n详细数据见下表：";

            this.txtSrcSize.Content = Unitls.FormatTools.GetPacketSize(Item.SrcPacketSize);
            this.txtSrcCount.Content = Item.SrcPacketCount.ToString() + "个";
            this.txtSrcErrSize.Content = Unitls.FormatTools.GetPacketSize(Item.SrcErrorPacketSize);
            this.txtSrcErrCount.Content = Item.SrcErrorPacketCount.ToString() + "个";

            this.txtSrcContent.Content = "总数据量-" + Unitls.FormatTools.GetPacketSize(Item.SrcRawPacketSize);

            this.txtDstSize.Content = Unitls.FormatTools.GetPacketSize(Item.DstPacketSize);
            this.txtDstCount.Content = Item.DstPacketCount.ToString() + "个";
            this.txtDstErrSize.Content = Unitls.FormatTools.GetPacketSize(Item.DstErrorPacketSize);
            this.txtDstErrCount.Content = Item.DstErrorPacketCount.ToString() + "个";

            this.txtDstContent.Content = "总数据量-" + Unitls.FormatTools.GetPacketSize(Item.DstRawPacketSize);

            // Only the first five ports of each list are shown; see PortStr.
            this.txtSrcPortList.Text = PortStr(Item.SrcPortList);
            this.txtDstPortList.Text = PortStr(Item.DstPortList);

            // Only the pie chart is refreshed here; the bar chart is filled only when LoadChartBar
            // is called.
            LoadChartPie(flag, Item);
        }

        /// <summary>
        /// Joins at most the first five entries with commas and appends an ellipsis whenever the
        /// list holds five or more. For example, ["80","443"] gives "80,443", seven entries give
        /// "a,b,c,d,e…", and an empty list gives "".
        /// </summary>
        private string PortStr(List<string> portlist)
        {
            System.Text.StringBuilder t = new System.Text.StringBuilder();
            int r = (portlist.Count >= 5 ? 5 : portlist.Count);
            for (int i = 0; i < r; i++)
            {
                // The last shown entry is appended without a trailing comma, and the loop stops
                // there.
                if (r - 1 == i)
                {
                    t.Append(portlist[i]);
                    break;
                }
                t.Append(portlist[i] + ",");
            }
            if (r >= 5)
            {
                t.Append("…");
            }

            return t.ToString();
        }

        /// <summary>
        /// Builds two slices, green for the source host's payload bytes and deep sky blue for the
        /// destination's. Both use the KB label formatter.
        /// </summary>
        public void LoadChartPie(PacketTransferFlag flag, PacketTransferItem Item)
        {
            this.PielableFomatter = new Func<ChartPoint, string>(value => (value.Y / 1024).ToString("f2") + "KB");
            // Clearing first keeps repeated calls from stacking extra slices onto the chart.
            this.PieSeriesCollection.Clear();
            PieSeries m = new PieSeries()
            {
                Title = flag.SrcIP,
                DataLabels = true,
                LabelPoint = PielableFomatter,
                Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green),
                Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green),
                Values = new ChartValues<double> { Item.SrcPacketSize }
            };

            PieSeries m3 = new PieSeries()
            {
                Title = flag.DstIP,
                DataLabels = true,
                LabelPoint = PielableFomatter,
                Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DeepSkyBlue),
                Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DeepSkyBlue),
                Values = new ChartValues<double> { Item.DstPacketSize }
            };
            PieSeriesCollection.Add(m);
            PieSeriesCollection.Add(m3);
            this.DataContext = this;
        }

        /// <summary>
        /// Both series hold two points in the same order as BarLabels: index 0 is the source host
        /// and index 1 is the destination. Byte sizes go on Y axis 0 and packet counts on Y axis 1,
        /// so the two scales stay separate.
        /// </summary>
        public void LoadChartBar(PacketTransferFlag flag, PacketTransferItem Item)
        {
            // A fresh list is created on each call, so labels from an earlier call are dropped.
            this.BarLabels = new List<string>();

            BarSeriesCollection.Clear();

            // Byte values are shown in KB with two decimals; counts get the "个" suffix.
            BarSizeFormatter = new Func<double, string>(value => (value / 1024).ToString("f2") + "KB");
            BarCountFormatter = new Func<int, string>(value => value.ToString() + "个");

            ColumnSeries m = new ColumnSeries()
            {
                ScalesYAt = 0,
                Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green),
                Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green),
                Title = "数据量",
            };

            ChartValues<double> m1 = new ChartValues<double>();

            ColumnSeries m2 = new ColumnSeries()
            {
                ScalesYAt = 1,
                Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DeepSkyBlue),
                Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DeepSkyBlue),
                Title = "数据包",
            };
            ChartValues<int> m3 = new ChartValues<int>();

            BarLabels.Add(flag.SrcIP);
            m1.Add(Item.SrcPacketSize);
            m3.Add(Item.SrcPacketCount);

            BarLabels.Add(flag.DstIP);
            m1.Add(Item.DstPacketSize);
            m3.Add(Item.DstPacketCount);

            m.Values = m1;
            m2.Values = m3;

            BarSeriesCollection.Add(m);
            BarSeriesCollection.Add(m2);
            // Resetting DataContext to this control makes bindings read BarLabels and the
            // formatters, which were just replaced.
            this.DataContext = this;
        }

        /// <summary>
        /// Stays null until LoadChartBar runs, and so do both formatter properties.
        /// </summary>
        public List<string> BarLabels { get; set; }

        public Func<double, string> BarSizeFormatter { get; set; }

        public Func<int, string> BarCountFormatter { get; set; }


    }
}
