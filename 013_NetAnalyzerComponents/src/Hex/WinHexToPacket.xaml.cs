/*
 * A dialog that turns hex text typed by the user into one SharpPcap RawCapture, using the
 * link-layer type picked in the combo box and the timestamp typed in the text field. The
 * constructor applies theme brushes, fills the combo with every LinkLayers value and fills the
 * timestamp field with the current local time. Each Add click clears the list, parses the text
 * into Data, builds the capture, adds it and then sets DialogResult to true. Callers read
 * rawCaptureList after ShowDialog returns true. A failure shows a message box and leaves the
 * dialog open.
 */
using Fluent;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using PacketDotNet;

namespace NetAnalyzer.Components.Hex
{
    /// <summary>
    /// WinHexToPacket.xaml 的交互逻辑
    /// </summary>
    public partial class WinHexToPacket : RibbonWindow
    {
      /// <summary>
      /// Holds at most one capture, because it is cleared at the start of every Add click.
      /// </summary>
      public List<SharpPcap.RawCapture> rawCaptureList=new List<SharpPcap.RawCapture>();
        public WinHexToPacket()
        {
            InitializeComponent();
            txtPicker.Background = txtRaw.Background = new System.Windows.Media.SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            txtPicker.Foreground = txtRaw.Foreground = new System.Windows.Media.SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
            btnAdd.Background = btnCancel.Background = new System.Windows.Media.SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_BackGround);
            btnAdd.Foreground = btnCancel.Foreground = new System.Windows.Media.SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround);
            this.cbxHardType.ItemsSource = Enum.GetValues(typeof(LinkLayers));
            // Index 1 selects the second entry of the array from Enum.GetValues, which is ordered
            // by underlying value.
            this.cbxHardType.SelectedIndex = 1;
            // This format is read back by DateTime.Parse on Add as local time and converted to UTC
            // there.
            txtPicker.Text = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        }
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and makes ShowDialog
            // return false.
            this.DialogResult = false;
        }
        public byte[] Data { get; set; }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            rawCaptureList.Clear();
            try
            {
                Data = Unitls.FormatTools.StrToArry(txtRaw.Text);
                // Empty or unparsable-to-nothing input returns silently, so the window stays open
                // and the list stays empty.
                if (Data == null || Data.Length == 0) return;
                //时间转UTC
                var timeUtc = DateTime.Parse(txtPicker.Text).ToUniversalTime();
                //PosixTimeval 时间是UTC
                SharpPcap.PosixTimeval posix = new SharpPcap.PosixTimeval(timeUtc);
                //构造RawCapature类
                SharpPcap.RawCapture rawCapture = new SharpPcap.RawCapture((LinkLayers)cbxHardType.SelectedItem, posix, Data);
                rawCaptureList.Add(rawCapture);
                // The capture is added before DialogResult is set, so the list is filled by the
                // time the dialog closes.
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                // Catches every exception, for example a FormatException from a malformed
                // timestamp, and keeps the window open.
                NetAnalyzer.Unitls.UI.NMessageBox.Show(this, ex.Message, "NetAnalyzer提示", Unitls.UI.NMessageButton.OK, null, 200);
            }
        }

     
    }
}
