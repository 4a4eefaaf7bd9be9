/*
 * Fills a capture summary page from the packet list in PacketCaptureManager and the totals in
 * PacketStatisticsManager, both read as static state. ShowInContentinfo must run only after
 * capture data exists, because it indexes the first and last packet directly. It writes timing,
 * rates, error figures and environment text. It then builds a fingerprint from the edge bytes of
 * the first and last packets, and computes hashes over up to ten packets from each end of the
 * list. The button handler only copies the device text already on screen into a dialog.
 */
using NetAnalyzer.Core;
using SharpPcap;
using NetAnalyzer.Unitls;
using NetAnalyzer.Ver;
using NetAnalyzer.Unitls.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// CtrMianPage.xaml 的交互逻辑
    /// </summary>
    public partial class CtrMianPage : UserControl
    {
        public CtrMianPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示内容信息
        /// </summary>
        public void ShowInContentinfo()
        {

            // The list must hold at least one packet; with a single packet, first and last are the
            // same item and the duration below is zero.
            var first = PacketCaptureManager.CurrPacketList[0];
            var last = PacketCaptureManager.CurrPacketList[PacketCaptureManager.CurrPacketList.Count - 1];
            txtHardType.Text = first.LinkLayerType.ToString() + " (0x" + first.LinkLayerType.ToString("X") + ")";
            txtFileType.Text = string.IsNullOrEmpty(PacketStatisticsManager.FileType) ? "<未知>" : PacketStatisticsManager.FileType;
            txtStartTime.Text = first.Timeval.Date.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
            TimeSpan ts = last.Timeval.Date - first.Timeval.Date;
            txtLstTime.Text = last.Timeval.Date.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
            txtKeepTime.Text = (last.Timeval.Date - first.Timeval.Date).ToString();
            txtPacketCount.Text = PacketCaptureManager.CurrPacketList.Count.ToString();
            // A zero duration, as with one packet or identical timestamps, shows "--" instead of
            // dividing; otherwise, for example, 200 packets over 4 seconds gives "50.00".
            txtPacketCountPreSec.Text = ts.TotalSeconds == 0 ? "--" : ((1.0 * PacketCaptureManager.CurrPacketList.Count) / ts.TotalSeconds).ToString("f2");
            txtPacketLength.Text = FormatTools.GetPacketSize(PacketStatisticsManager.TotalLength);
            txtPacketLengthPreSec.Text = ts.TotalSeconds == 0 ? "--" : FormatTools.GetPacketSize(PacketStatisticsManager.TotalLength / ts.TotalSeconds);

            // Error figures here are the sum of the UDP and TCP error counters only.
            txtErrorPacketCount.Text = (PacketStatisticsManager.UdpErrorCount + PacketStatisticsManager.TcpErrorCount).ToString();
            txtErrorPacketCountPreSec.Text = ts.TotalSeconds == 0 ? "--" : ((1.0 * (PacketStatisticsManager.UdpErrorCount + PacketStatisticsManager.TcpErrorCount)) / ts.TotalSeconds).ToString("f2");
            txtErrorPacketRate.Text = ((100.0 * (PacketStatisticsManager.UdpErrorCount + PacketStatisticsManager.TcpErrorCount)) / PacketStatisticsManager.ToatalCount).ToString("f2") + "%";

            txtFilter.Text = string.IsNullOrEmpty(PacketStatisticsManager.Filter) ? "<未知>" : PacketStatisticsManager.Filter;
            txtFileName.Text = string.IsNullOrEmpty(PacketCaptureManager.File) ? "<未保存>" : PacketCaptureManager.File;
            txtOSInfo.Text = string.IsNullOrEmpty(PacketStatisticsManager.OSInfo) ? "<未知>" : PacketStatisticsManager.OSInfo;
            txtDevicInfo.Text = string.IsNullOrEmpty(PacketStatisticsManager.Device) ? "<未知>" : PacketStatisticsManager.Device;
            txtHardInfo.Text = string.IsNullOrEmpty(PacketStatisticsManager.HardwareInfo) ? "<未知>" : PacketStatisticsManager.HardwareInfo;
            txtSoftwareInfo.Text = string.IsNullOrEmpty(PacketStatisticsManager.SoftwareInfo) ? "<未知>" : PacketStatisticsManager.SoftwareInfo;

            #region 计算数据特征


            // Takes the first 50 bytes of the first packet and pads with trailing zeros when it is
            // shorter, so this part always has 50 entries.
            List<byte> flaglist = new List<byte>();
            for (int i = 0; i < 50; i++)
            {
                if (first.Data.Length > i)
                    flaglist.Add(first.Data[i]);
                else
                    flaglist.Add(0);
            }

            List<byte> temp2 = new List<byte>();

            // Walks backwards from the end of the last packet and inserts each byte at the front,
            // so byte order is kept and the padding zeros land before the data: a 30-byte packet
            // yields 20 zeros and then its 30 bytes.
            for (int i = 1; i <= 50; i++)
            {
                if (last.Data.Length >= i)
                    temp2.Insert(0, last.Data[last.Data.Length - i]);
                else
                    temp2.Insert(0, 0);
            }


            flaglist.AddRange(temp2);
            string bah = ConvertTools.MD5(flaglist.ToArray());
            string t = System.DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss ffffff");
            string verid = NetAnalyzerVersion.getVersionAndName;
            string temstr = t.Replace("-", "").Replace(":", "").Replace(" ", "");

            // Only the first ten characters are shown, which is the yyyy-MM-dd date of the current
            // time.
            txtTime.Text = "时间：" + t.Substring(0, 10);
            txtFlagData.Text = "" + FormatTools.getArryStringWithSpace(flaglist.ToArray(), 20);


            List<byte> temdata = new List<byte>();
            int ccount = PacketCaptureManager.CurrPacketList.Count;
            // The two loops together gather the first and last up to ten packets. With 3 packets
            // the order is 0,1,2,2,1,0, so short lists include every packet twice. With 15 packets
            // it is 0–9 and then 14 down to 5, so the middle packets are repeated.
            for (int i = 0; i < (ccount > 10 ? 10 : ccount); i++)
            {
                temdata.AddRange(PacketCaptureManager.CurrPacketList[i].Data);
            }
            for (int i = (ccount - 1); i >= (ccount > 10 ? ccount - 10 : 0); i--)
            {
                temdata.AddRange(PacketCaptureManager.CurrPacketList[i].Data);
            }

            txtMd5.Text = ConvertTools.MD5(temdata.ToArray());
            txtSha1.Text = ConvertTools.SHA1(temdata.ToArray());
            txtCrc32.Text = ConvertTools.Crc32_uint(temdata.ToArray());
            #endregion
        }

        /// <summary>
        /// 显示设备信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The dialog receives the text as displayed, so a missing device shows as the
            // placeholder; ShowDialog blocks until the window closes.
            WinDeviceInfo win = new WinDeviceInfo();
            win.txtDevInfo.Text = txtDevicInfo.Text;
            win.ShowDialog();
        }
    }
}
