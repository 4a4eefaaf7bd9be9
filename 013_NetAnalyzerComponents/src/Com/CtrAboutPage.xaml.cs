/*
 * About panel: the constructor fills the info text from the resources and colours the text from
 * the current theme. Mouse-up handlers on the labels open a mail link or web pages, or copy a
 * number to the clipboard and confirm with a three-second tip. SetInfo lets the host supply the
 * icon, title and version after construction.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using NetAnalyzer.Components.Properties;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;

namespace NetAnalyzer.Components.Com
{
    /// <summary>
    /// CtrAboutPage.xaml 的交互逻辑
    /// </summary>
    public partial class CtrAboutPage : UserControl
    {
        public CtrAboutPage()
        {
            InitializeComponent();
            this.txtInfo.Text = Properties.Resources.SoftInfo;
            // Without a loaded theme the text falls back to ARGB 255,204,204,204, an opaque light
            // gray.
            if (Config.Theme != null)
            {
                Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            }
            else
            {
                Foreground = new SolidColorBrush(Color.FromArgb(255, 204, 204, 204));
            }
        }

        private void labBogsEmail_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // If no mail handler can be launched, the exception is caught and its message is shown
            // as a 3000 ms tip instead of escaping the mouse handler.
            try
            {
                Process.Start("mailto:contact@mail.example");
            }
            catch (Exception ex)
            {
                NTips.Show(null, ex.Message, 3000);
            }
        }

        private void labQQNum_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Clipboard.SetText("12345678");
            NTips.Show(null, "已复制QQ群号", 3000);
        }

        private void labQQGroup_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Clipboard.SetText("87654321");
            NTips.Show(null, "已复制QQ群号", 3000);
        }

        private void labNetAnalyzer_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start(Config.HostWeb);
        }

        private void labBlogs_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start(Config.BlogUrl);
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="title"></param>
        /// <param name="version"></param>
        public void SetInfo(ImageSource icon, string title, string version)
        {
            this.ImgIcon.Background = new ImageBrush(icon);
            this.txtBGName.Text = title;
            // The version gets a fixed label in front of it, so passing "1.2" displays that label
            // followed by 1.2.
            this.txtBGVersion.Text = "版本号：" + version;
        }
    }
}
