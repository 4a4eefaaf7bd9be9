/*
 * Builds a two-page capture report from the capture and statistics managers: a text summary, a
 * traffic flow chart, pie and bar charts of packet counts, and a host relation map. The summary
 * text is hashed with CRC32 to make a report ID and a QR code, which are shown on both pages.
 * ExportPdf snapshots both page grids to PNG files, embeds them in an HTML page and converts that
 * to PDF. Holding Ctrl while turning the mouse wheel zooms the page in 0.1 steps between 0.5 and
 * 5.
 */
using System;
using System.Text;
using System.Windows.Controls;
using NetAnalyzer.Core;
using NetAnalyzer.Unitls.UI;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Controls
{
    /// <summary>
    /// 统计报表页
    /// </summary>
    public partial class CtrWebStatistics : UserControl
    {
        /// <summary>
        /// QR image made by GetQCode; it appears on the pages and so ends up in the PDF snapshots.
        /// </summary>
        public System.Drawing.Bitmap BitmapQCode;
        /// <summary>
        /// A 14-digit local timestamp (yyyyMMddHHmmss) followed by the decimal CRC32 of the summary
        /// text.
        /// </summary>
        public string AutoId;

        public CtrWebStatistics()
        {
            // Each ScaleMin or ScaleMax call moves both axes by this amount.
            scaleStep = 0.1;
            InitializeComponent();
        }

        public void ShowFlowChart()
        {
            var points = PacketStatisticsManager.GetPacketLine();
            // When there is no line data, a tip shows for 1000 ms and the flow chart keeps its
            // previous content.
            if (points == null)
            {
                NTips.Show(null, "无法显示统计报表。", 1000);
                return;
            }
            
            hstFlowChart.LoadChart(points);
        }

        public void ShowStatisticChart()
        {
           // The same count data feeds both the pie chart and the bar chart.
           var points  = PacketStatisticsManager.GetPacketCountInfo();
           hstPie.LoadChart(points);
           hstBar.LoadChart(points);
        }

        /// <summary>
        /// Needs a non-empty CurrPacketList, because it indexes the first and last packets;
        /// ShowPage checks this before calling.
        /// </summary>
        public void ShowInContentinfo()
        {
            var first = PacketCaptureManager.CurrPacketList[0];
            var end = PacketCaptureManager.CurrPacketList[PacketCaptureManager.CurrPacketList.Count-1];
            txtDocDate.Text = "文档生成时间：" + DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
            txtHardType.Text = first.LinkLayerType.ToString()+""+first.LinkLayerType.ToString("f0")+")";
            txtCaptureTime.Text = first.Timeval.Date.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss");
            // Capture duration is the last packet's time minus the first's, shown in TimeSpan
            // format, for example 00:01:30.
            txtKeepTime.Text = (end.Timeval.Date - first.Timeval.Date).ToString();
            txtPacketCount.Text = PacketCaptureManager.CurrPacketList.Count.ToString();
            txtDataLength.Text = FormatTools.GetPacketSize(PacketStatisticsManager.TotalLength);
            txtFilter.Text = PacketStatisticsManager.Filter;
            txtFileName.Text = PacketCaptureManager.File;
            txtOSInfo.Text = PacketStatisticsManager.OSInfo;
            txtDevicInfo.Text = PacketStatisticsManager.Device;

            // The fields are joined with no separators, so a change in any field changes the
            // checksum and therefore the ID.
            var sb = new StringBuilder();
            sb.Append(txtDocDate.Text);
            sb.Append(txtHardType.Text);
            sb.Append(txtCaptureTime.Text);
            sb.Append(txtKeepTime.Text);
            sb.Append(txtPacketCount.Text);
            sb.Append(txtDataLength.Text);
            sb.Append(txtFilter.Text);
            sb.Append(txtFileName.Text);
            sb.Append(txtOSInfo.Text);
            sb.Append(txtDevicInfo.Text);
            GetQCode(sb.ToString());
        }

        /// <summary>
        /// Encodes the text as UTF-8 and takes its CRC32. The QR payload is
        /// version#date#timestamp#crc, and both ID labels and both QR images get the same values so
        /// each page carries the code.
        /// </summary>
        public void GetQCode(string info)
        {
            var buff = Encoding.UTF8.GetBytes(info);//指定使用UTF8  
            var code = ConvertTools.Crc32_uint(buff);
            AutoId = DateTime.Now.ToLocalTime().ToString("yyyyMMddHHmmss")   + code;
            var txt = NetAnalyzer.Ver.NetAnalyzerVersion.getVersionAndName + "#" + (DateTime.Now.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss")) + "#" + (DateTime.Now.ToLocalTime().ToString("yyyyMMddHHmmss")) + "#" + code;
            BitmapQCode = Tools.GenByZXingNet(txt);
            txtId1.Text = "ID:"+AutoId;
            txtId2.Text = "ID:" + AutoId;
            this.imgQC1.Source = this.imgQC2.Source = Tools.BitmapToBitmapSource(BitmapQCode);
        }

        /// <summary>
        /// The getter reads only grdId1; the setter shows or collapses both ID grids together.
        /// </summary>
        public bool IsShowIdQCodq
        {
            get { return this.grdId1.Visibility == System.Windows.Visibility.Visible; }
            set
            {
                this.grdId1.Visibility = this.grdId2.Visibility = (value ? System.Windows.Visibility.Visible: System.Windows.Visibility.Collapsed);
            }
        }

        public void ShowRelationChart()
        {
            // GetHostList fills HostList and HostValueList, so it must run before they are read.
            PacketStatisticsManager.GetHostList();
            var list = PacketStatisticsManager.HostList;
            var valuelist = PacketStatisticsManager.HostValueList;
            host.LoadHostMap(list);
        }

        public void ShowPage()
        {
            // With no packets the page is left as it was; the summary runs first because it also
            // sets the ID and QR code.
            if (PacketCaptureManager.CurrPacketList == null || PacketCaptureManager.CurrPacketList.Count == 0)
                return;
            ShowInContentinfo();
            ShowFlowChart();
            ShowStatisticChart();  
            ShowRelationChart();
        }

        public void ExportPdf(string filePath)
        {
            // Both snapshots go to Config.HttpCache named by timestamp; the _1 and _2 suffixes
            // keep them apart when taken in the same second.
            var snapshotFile = string.Format(@"{0}\{1}_1.png", (Config.HttpCache), (DateTime.Now.ToString("yyyyMMddHHmmss")));
            Tools.SnapShotPNG(this.GrdPage1, snapshotFile);
            var snapshotFile2 = string.Format(@"{0}\{1}_2.png", (Config.HttpCache), (DateTime.Now.ToString("yyyyMMddHHmmss")));
            Tools.SnapShotPNG(this.GrdPage2, snapshotFile2);
            var binaryData = System.IO.File.ReadAllBytes(snapshotFile);
            var html = System.Convert.ToBase64String(binaryData);
            var binaryData2 = System.IO.File.ReadAllBytes(snapshotFile2);
            var html2 = System.Convert.ToBase64String(binaryData2);
            // Doubled braces escape the CSS braces for string.Format; page-break-after puts each
            // page image on its own PDF page.
            var txt = string.Format(@"<!DOCTYPE html><html><head><meta charset='utf-8'>
                    <style type='text/css'>body,html{{padding:20px; margin: 0px; font-family: Microsoft YaHei,'Arial','Sans-Serif';}}.page1,.page2{{ page-break-after:always;}}.static{{width:100%;}}</style>                
                    </head><body><div class='static page1'><img src='data:image/jpeg;base64,{0}' width='100%'> </div><div class='static page2'><img src='data:image/jpeg;base64,{1}' width='100%'></div></body></html>", html+"", html2+"");
            Tools.HtmlToPdf(filePath, txt, false, 0, 0);
        }

        double scaleStep;
        public void ScaleMin()
        {
            // At or below 0.5 the scale snaps to 0.5; otherwise it drops by 0.1, so 0.6 becomes
            // 0.5.
            if (PageScale.ScaleX <= 0.5)
            {
                PageScale.ScaleX = 0.5;
                PageScale.ScaleY = 0.5;
            }
            else
            {
                PageScale.ScaleX -= scaleStep;
                PageScale.ScaleY -= scaleStep;
                UpdateScaledLayout();
            }
        }

        public void ScaleMax()
        {
            // At or above 5 the scale snaps to 5; otherwise it grows by 0.1.
            if (PageScale.ScaleX >= 5)
            {
                PageScale.ScaleX = 5;
                PageScale.ScaleY = 5;
            }
            else
            {
                PageScale.ScaleX += scaleStep;
                PageScale.ScaleY += scaleStep;
                UpdateScaledLayout(); 
            }
            
        }

        public void ScaleNormal()
        {
            // Resets both axes to actual size.
            PageScale.ScaleX  = 1;
            PageScale.ScaleY  = 1;
            UpdateScaledLayout();
        }

        private void UpdateScaledLayout()
        {
        }

        private void Scrollviwe_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Zooming happens only while Ctrl is held: wheel up zooms in and wheel down zooms out.
            // Marking the event handled stops the scroll viewer from also scrolling.
            if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
            {
                if (e.Delta > 0)
                {
                    ScaleMax();
                }
                else if (e.Delta < 0)
                {
                    ScaleMin();
                }
                e.Handled = true;
            }
        }
    }
}
