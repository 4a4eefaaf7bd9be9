/*
 * Fills the report cover with an ID, a date and a QR code. The QR code encodes the ID, the
 * program's version and name, and a CRC32 over the first and last 50 bytes of the capture. It runs
 * once from the constructor and does nothing while the capture list is empty.
 */
using NetAnalyzer.Core;
using SharpPcap;
using NetAnalyzer.Unitls;
using NetAnalyzer.Ver;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Controls;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// FrontCover.xaml 的交互逻辑
    /// </summary>
    public partial class FrontCover : UserControl
    {
        public FrontCover()
        {
            InitializeComponent();

            this.LoadInfo();
        }

        private void LoadInfo()
        {
            // With no captured packets there is nothing to fingerprint, so the text fields and
            // image keep whatever the XAML sets.
            if (PacketCaptureManager.CurrPacketList.Count == 0)
                return;

            RawCapture first = PacketCaptureManager.CurrPacketList[0];
            RawCapture end = PacketCaptureManager.CurrPacketList[PacketCaptureManager.CurrPacketList.Count - 1];

            List<byte> crcbs = new List<byte>();

            // Takes the first 50 bytes of the first packet, padding with zeros when the packet is
            // shorter.
            for (int i = 0; i < 50; i++)
            {
                if (first.Data.Length > i)
                    crcbs.Add(first.Data[i]);
                else
                    crcbs.Add(0);
            }

            List<byte> te = new List<byte>();
            // Takes the last 50 bytes of the last packet. Inserting at the front keeps their
            // original order, so a 30-byte packet gives 20 zeros followed by its 30 bytes. The
            // combined buffer is always 100 bytes.
            for (int i = 1; i <= 50; i++)
            {
                if (end.Data.Length >= i)
                    te.Insert(0, end.Data[end.Data.Length - (i)]);
                else
                    te.Insert(0, 0);
            }
            crcbs.AddRange(te);

            DateTime t = DateTime.Now.ToLocalTime();
            string Crc32 = ConvertTools.Crc32_uint(crcbs.ToArray());

            string V = t.ToString("yyyy-MM-dd HH:mm:ss ffffff");
            string V1 = NetAnalyzerVersion.getVersionAndName;

            // Removing the separators leaves 20 digits: 8 for the date, 6 for the time and 6 for
            // the fractional seconds.
            string Vid = V.Replace("-", "").Replace(":", "").Replace(" ", "");

            this.txtId.Text = "编号：" + Vid;
            this.txtDate.Text = "示例工作室 ● " + t.ToString("yyyy-MM-dd");

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // The QR payload has the form "id;version;crc".
            sb.Append(Vid);
            sb.Append(";");
            sb.Append(V1);
            sb.Append(";");
            sb.Append(Crc32);
            Bitmap qc = Tools.GenByZXingNet(sb.ToString());
            this.imgQC.Source = Tools.BitmapToBitmapSource(qc);
        }
    }
}
