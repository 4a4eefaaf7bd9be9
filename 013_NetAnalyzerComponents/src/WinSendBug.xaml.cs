/*
 * Bug-report window: the constructor stores the exception, message and optional capture file path,
 * and shows the exception text below a prompt taken from resources. Sending passes these to
 * MessageSender.SendBugPage and drops the capture path when the attach box is unchecked. It then
 * reports the outcome and closes the window whether or not the send succeeded.
 */
using System;
using System.Windows;
using NetAnalyzer.Unitls.SendMessage;
using NetAnalyzer.Components.Properties;

using static NetAnalyzer.Unitls.Config;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// WinSendBug.xaml 的交互逻辑
    /// </summary>
    public partial class WinSendBug : Window
    {
        System.Random rand = new System.Random(DateTime.Now.Millisecond);
        private Exception exMsg;
        private string message;
        private MessageSender sendMail;
        public string NameVersion;
        private string PcapFile;

        public WinSendBug(string NameVersion, Exception ex, string msg,string pcapFile = "")
        {
            InitializeComponent();
            textBox1.Text = Properties.Resources.SendBugMessage;
            exMsg = ex;
            message = msg;
            this.NameVersion = NameVersion;
            PcapFile = pcapFile; 
            sendMail = new MessageSender();
            // The exception message and then the stack trace are appended straight after the
            // resource prompt, with no separator.
            textBox1.Text += ex.Message;
            textBox1.Text += ex.StackTrace;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (!chxAttr.IsChecked.Value)
            {
                // Clearing PcapFile passes an empty path, so no capture file goes with the report.
                PcapFile = "";
            }
            if (sendMail.SendBugPage(NameVersion, exMsg, message, PcapFile))
                MessageBox.Show("信息发送成功，谢谢你的支持！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            else
                MessageBox.Show("信息发送失败", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            this.Close();
        }
    }
}
