/*
 * Lists the capture devices and shows details of the selected one. The constructor applies theme
 * colours. On load, one list entry with a name, an icon and a foreground brush is added for each
 * device from PacketCaptureManager, and the first entry is selected. Selecting an entry asks
 * PacketCaptureManager for that device's details by list position, so the list order must match
 * the manager's device order.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WINDOWSEVENTS = System.Windows.Forms;
using WINDOWS = System.Windows;
using DRAWING = System.Drawing;
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;

namespace NetAnalyzer
{
    /// <summary>
    /// FrmDevice.xaml 的交互逻辑
    /// </summary>
    public partial class FrmDevice : Fluent.RibbonWindow
    {
        public FrmDevice()
        {
            InitializeComponent();
            lstBox.Background = new SolidColorBrush(Config.Theme.General_Background);
            lstBox.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);

            devInfo.Background = new SolidColorBrush(Config.Theme.General_Background);
            devInfo.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            
            sipl.Background = new SolidColorBrush(Config.Theme.BorderColor);

            btnCancel.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            btnCancel.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
        }

        private void FrmDevice_Loaded(object sender, RoutedEventArgs e)
        {
            List<DeviceItem> devList = PacketCaptureManager.GetDeviceNameList();

            //填充符合要求的适配器列表
            foreach (DeviceItem di in devList)
            {
                // DevType 0 gets the local adapter icon; any other value gets the remote adapter
                // icon.
                ImageSource imgSource = di.DevType == 0 ? new BitmapImage(CommonResource.DeviceIconURL) : new BitmapImage(CommonResource.RemoteDeviceIconURL);
                // An anonymous object bundles the display name, icon and a foreground brush for
                // each entry.
                var item = new
                {
                    Text = di.DevName,
                    ImageSource = imgSource,
                    Foreground = new SolidColorBrush(Config.Theme.General_Foreground)
                };
                // Every returned device is added in order with none skipped, so a list index
                // equals the device's index in devList.
                lstBox.Items.Add(item);
            }

            //是否存在列表项
            if (lstBox.Items.Count > 0) 
            {
                // Setting SelectedIndex raises SelectionChanged, so the first device's details
                // appear right away. With no devices nothing is selected and devInfo keeps its
                // initial text.
                lstBox.SelectedIndex = 0;
            }
        }

        private void lstBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex doubles as the device index passed to PacketCaptureManager, relying on
            // the one-to-one order kept by FrmDevice_Loaded.
            devInfo.Text = PacketCaptureManager.GetDeviceInfo(lstBox.SelectedIndex);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
