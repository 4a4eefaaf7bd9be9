/*
 * Feedback dialog: the constructor paints the inputs and buttons from the theme, and SendMessage
 * posts the text through MessageSender together with the version and contact details. The message
 * must be longer than five characters, and blank name or contact fields fall back to default
 * strings. The window closes only after a successful send; on failure it stays open so the text
 * can be sent again.
 */
using Fluent;
using NetAnalyzer.Unitls.SendMessage;
using NetAnalyzer.Ver;
using System.Windows;

using NetAnalyzer.Unitls;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// WinFeedback.xaml 的交互逻辑
    /// </summary>
    public partial class WinFeedback : RibbonWindow
    {
        public WinFeedback()
        {
            InitializeComponent();
            txtMsg.Background = txtUser.Background = txtContection.Background = new System.Windows.Media.SolidColorBrush(Config.Theme.General_Background);
            txtlab1.Foreground = txtlab2.Foreground = txtMsg.Foreground = txtUser.Foreground = txtContection.Foreground = new System.Windows.Media.SolidColorBrush(Config.Theme.General_Foreground);
            btnSend.Background = btnCancel.Background = new System.Windows.Media.SolidColorBrush(Config.Theme.Header_BackGround);
            btnSend.Foreground = btnCancel.Foreground = new System.Windows.Media.SolidColorBrush(Config.Theme.Header_ForeGround);
        }
        bool isSended = false;
        public void SendMessage()
        {
            // The length must exceed 5, so "hello" (5 characters) is rejected and "hello!" is
            // accepted.
            if (txtMsg.Text.Length > 5)
            {
                string user = "NetAnalyzer用户", con = "无";
                if (!string.IsNullOrEmpty(txtUser.Text))
                {
                    user = txtUser.Text;
                }
                if (!string.IsNullOrEmpty(txtContection.Text))
                {
                    con = txtContection.Text;
                }
                // The version and contact details travel in the third argument, kept apart from
                // the user's own message text.
                string sumString = "软件版本：" + NetAnalyzerVersion.getVersionAndName + "\r\n联系方式：" + con;
                MessageSender messageSender = new MessageSender();
                if (messageSender.SendMessagePage(user, txtMsg.Text, sumString))
                {
                    MessageBox.Show("发送成功，谢谢你的支持！");
                    // isSended becomes true only on success, just before the window closes.
                    isSended = true;
                    this.Close();
                }
                else
                {
                    MessageBox.Show("发送失败！");
                }
            }
            else
            {
                MessageBox.Show("请多写点吧！^_^");
            }
        }

        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            SendMessage();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
