/*
 * Looks up the location of a typed IPv4 address when the query button is clicked. It checks the
 * input and the library file first, then shows FormatTools.GetIPLoaction's answer or a message in
 * txtLocation.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.IPPostion
{
    /// <summary>
    /// IP地址定位：在本地IP库（Config.IPLocationFilePath）中查IPv4地址的位置
    /// </summary>
    public partial class MainWindow : Fluent.RibbonWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            IPAddress ip;
            // IPv6 text parses but fails the family check, so only InterNetwork addresses reach
            // the lookup.
            if (!IPAddress.TryParse(txtIP.Text.Trim(), out ip) || ip.AddressFamily != AddressFamily.InterNetwork)
            {
                txtLocation.Text = "请输入正确的IPv4地址。";
            }
            else if (!File.Exists(Config.IPLocationFilePath))
            {
                txtLocation.Text = "IP库文件不存在：" + Config.IPLocationFilePath;
            }
            else
            {
                string location = FormatTools.GetIPLoaction(ip.ToString());
                txtLocation.Text = string.IsNullOrEmpty(location) ? "没有找到该地址的位置信息。" : location;
            }
        }
    }
}
