/*
 * Shows the about window. On load it writes the application name and version, a blank line and the
 * SharpPcap Pcap.Version text into the body, and puts the combined version and name in the title
 * label. Clicking the text block opens the update window modally.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using NetAnalyzer.Unitls;
using NetAnalyzer.Ver;
using SharpPcap;
using UpDateForm = NetAnalyzer.Update.MainWindow;
using NetAnalyzer.Components.Com;

namespace NetAnalyzer
{
    /// <summary>
    /// WinAbout.xaml 的交互逻辑
    /// </summary>
    public partial class WinAbout : Fluent.RibbonWindow
    {
        public WinAbout()
        {
            InitializeComponent();
            btnClose.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            btnClose.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("   应用程序名称: " + NetAnalyzerVersion.Name);
            sb.AppendLine("   应用程序版本: " + NetAnalyzerVersion.Version);
            sb.AppendLine("");

            // Pcap.Version is SharpPcap's description of the packet-capture library in use.
            sb.AppendLine(Pcap.Version);

            txtLab.Text = sb.ToString();
            labName.Text = NetAnalyzerVersion.getVersionAndName;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void TextBlock_MouseUp(object sender, MouseButtonEventArgs e)
        {
            UpDateForm win = new UpDateForm();
            // ShowDialog blocks input to this about window until the update window is closed.
            win.ShowDialog();
        }
    }
}
