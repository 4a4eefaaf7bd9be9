/*
 * Two themed dialogs that collect a host, port, user name and password for a remote connection.
 * The SSH dialog needs all four fields filled and a numeric port, then test-logs in through
 * LinuxSSH. Only a successful login is followed by logout, appending the record to Common.SSHList
 * and closing with a true result; a failed login shows a message and leaves the window open. The
 * other dialog needs a parseable IP address and port, passes the values to
 * RemoteDevManager.GetRemoteDevice and closes.
 */
using Fluent;
using NetAnalyzer.Core;
using static NetAnalyzer.Unitls.Config;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// WinAddRemoteSSH.xaml 的交互逻辑
    /// </summary>
    public partial class WinAddRemoteSSH : RibbonWindow
    {
        public WinAddRemoteSSH()
        {
            InitializeComponent();
            // A single brush instance is shared by all four inputs through the chained assignment,
            // so they always show the same theme color.
            txtIP.Background = txtPort.Background = txtUserId.Background = txtPassword.Background = new SolidColorBrush(Theme.General_Background);
            txtIP.Foreground = txtPort.Foreground = txtUserId.Foreground = txtPassword.Foreground = new SolidColorBrush(Theme.General_Foreground);
            btnAdd.Background = new SolidColorBrush(Theme.Header_BackGround);
            btnAdd.Foreground = new SolidColorBrush(Theme.Header_ForeGround);
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            int port;

            // If any check fails the click does nothing, with no message and the window left open;
            // for example a port of "22a" fails TryParse.
            if (!string.IsNullOrEmpty(txtIP.Text) && int.TryParse(txtPort.Text, out port) && !string.IsNullOrEmpty(txtUserId.Text) && !string.IsNullOrEmpty(txtPassword.Password))
            {
                Unitls.SSHRemoteData remoteData = new Unitls.SSHRemoteData()
                {
                    Host = txtIP.Text,
                    Port = port,
                    User = txtUserId.Text,
                    Password = txtPassword.Password
                };
                bool isSuccess = false;

                // Logout takes no argument, so the test session on LinuxSSH is closed before the
                // record is saved.
                if (LinuxSSH.Login(remoteData))
                {
                    isSuccess = true;
                    LinuxSSH.Logout();
                }
                else
                {
                    Unitls.UI.NMessageBox.Show(this, "登录失败");
                    return;
                }

                // Reached only after a successful login, because the failure branch returns first,
                // so failed credentials are never stored.
                Common.SSHList.Add(remoteData);

                // Setting DialogResult on a window shown with ShowDialog closes it and hands the
                // value back to the caller.
                this.DialogResult = isSuccess;
            }
        }
    }



    /// <summary>
    /// WinAddRemote.xaml 的交互逻辑
    /// </summary>
    public partial class WinAddRemote : RibbonWindow
    {
        public WinAddRemote()
        {
            InitializeComponent();
            txtIP.Background = txtPort.Background = txtUserId.Background = txtPassword.Background = new SolidColorBrush(Theme.General_Background);
            txtIP.Foreground = txtPort.Foreground = txtUserId.Foreground = txtPassword.Foreground = new SolidColorBrush(Theme.General_Foreground);
            btnAdd.Background = new SolidColorBrush(Theme.Header_BackGround);
            btnAdd.Foreground = new SolidColorBrush(Theme.Header_ForeGround);
        }

        /// <summary>
        /// 添加远程设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            IPAddress address;
            int port;

            if (IPAddress.TryParse(txtIP.Text, out address) && int.TryParse(txtPort.Text, out port))
            {
                RemoteDevManager.GetRemoteDevice(IPAddress.Parse(txtIP.Text), int.Parse(txtPort.Text), txtUserId.Text, txtPassword.Password);
                this.DialogResult = true;
            }
        }
    }
}
