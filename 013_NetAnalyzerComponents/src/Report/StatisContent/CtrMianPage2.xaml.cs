/*
 * Fills a second report page with per-protocol byte sizes and packet counts taken from the static
 * totals in PacketStatisticsManager, then draws its charts. ShowInContentinfo writes the text
 * fields first and then calls ShowStatisticChart and ShowFlowChart, so one call refreshes the
 * whole page after statistics have been gathered. Sizes pass through FormatTools.GetPacketSize,
 * while counts are shown as plain numbers.
 */
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// CtrMianPage2.xaml 的交互逻辑
    /// </summary>
    public partial class CtrMianPage2 : UserControl
    {
        public CtrMianPage2()
        {
            InitializeComponent();
        }

        public void ShowInContentinfo()
        {
            // The first block covers the overall, IP, ARP, ICMP, IGMP and other totals; the second
            // block covers TCP, UDP and their error figures.
            txtSizeTotal.Text = FormatTools.GetPacketSize(PacketStatisticsManager.TotalLength);
            txtCountTotal.Text = PacketStatisticsManager.ToatalCount.ToString();
            txtSizeIP.Text = FormatTools.GetPacketSize(PacketStatisticsManager.ToIPLength);
            txtCountIP.Text = PacketStatisticsManager.ToIPCount.ToString();
            txtSizeErrIP.Text = FormatTools.GetPacketSize(PacketStatisticsManager.ToIPErrLength);
            txtCountErrIP.Text = PacketStatisticsManager.ToIPErrCount.ToString();
            txtSizeARP.Text = FormatTools.GetPacketSize(PacketStatisticsManager.ArpPacket);
            txtCountARP.Text = (PacketStatisticsManager.ArpCount).ToString();
            txtSizeICMP.Text = FormatTools.GetPacketSize(PacketStatisticsManager.IcmpPacket);
            txtCountICMP.Text = (PacketStatisticsManager.IcmpCount).ToString();
            txtSizeIGMP.Text = FormatTools.GetPacketSize(PacketStatisticsManager.igmpPacket);
            txtCountIGMP.Text = PacketStatisticsManager.igmpCount.ToString();
            txtSizeOther.Text = FormatTools.GetPacketSize(PacketStatisticsManager.OtherPakcet);
            txtCountOther.Text = PacketStatisticsManager.OtherCount.ToString();

            txtSizeTcp.Text = FormatTools.GetPacketSize(PacketStatisticsManager.TcpPacket);
            txtCountTcp.Text = PacketStatisticsManager.TcpCount.ToString();
            txtSizeErrTcp.Text = FormatTools.GetPacketSize(PacketStatisticsManager.TcpErrorSize);
            txtCountErrTcp.Text = PacketStatisticsManager.TcpErrorCount.ToString();
            txtSizeUdp.Text = FormatTools.GetPacketSize(PacketStatisticsManager.UdpPacket);
            txtCountUdp.Text = PacketStatisticsManager.UdpCount.ToString();
            txtSizeErrUdp.Text = FormatTools.GetPacketSize(PacketStatisticsManager.UdpErrorSize);
            txtCountErrUdp.Text = PacketStatisticsManager.UdpErrorCount.ToString();
            txtSizeIPOther.Text = FormatTools.GetPacketSize(PacketStatisticsManager.OtheronIPPacket);
            txtCountIPOther.Text = PacketStatisticsManager.OtheronIPCount.ToString();

            // The statistic charts are loaded before the flow chart, so when the flow data is
            // missing the pie and bar charts are still shown.
            ShowStatisticChart();
            ShowFlowChart();
        }

        public void ShowFlowChart()
        {
            StringBuilder sbx = new StringBuilder();
            StringBuilder sby = new StringBuilder();
            var cont = PacketStatisticsManager.GetPacketLine();
            // A null line means there is no flow data: a tip is shown with the value 1000, and the
            // chart is left as it was instead of being loaded with null.
            if (cont == null)
            {
                NTips.Show(null, "无可用的数据", 1000);
                return;
            }

            hstFlowChart.LoadChart(cont);
        }

        public void ShowStatisticChart()
        {
            // One count summary is fetched and the same object feeds both the pie and the bar
            // chart, so both charts are drawn from identical figures.
            var inf = PacketStatisticsManager.GetPacketCountInfo();
            hstPie.LoadChart(inf);
            hstBar.LoadChart(inf);
        }
    }
}
