/*
 * Checks a remote XML manifest for a newer build, downloads the update archive and hands it to a
 * generated batch script that runs after this process exits. CheckVersion runs on load or when the
 * check button is clicked, and only a newer build enables the download button. The download button
 * starts one shared WebClient from a background thread. Its progress and completion events are
 * marshalled onto the UI thread through the Dispatcher. When a finished download is confirmed, the
 * code writes the script, starts it and ends the process.
 */
using System.ComponentModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Text;

using NetAnalyzer.Ver;
using NetAnalyzer.Unitls;
using System.Threading;
using System.IO.Compression;

namespace NetAnalyzer.Update
{
    public partial class MainWindow : Fluent.RibbonWindow
    {
        /// <summary>
        /// Archive source URL, taken from Config once in the constructor and reused by every
        /// download attempt.
        /// </summary>
        string downurl;
        /// <summary>
        /// Target path of the downloaded archive inside Config.HttpCache, with a name stamped from
        /// the local time at construction.
        /// </summary>
        string zipfile;
        /// <summary>
        /// Path of the batch script written after a successful download, also in Config.HttpCache
        /// and stamped from the local time at construction.
        /// </summary>
        string updatebat;

        /// <summary>
        /// One WebClient serves every download, so cancelling and restarting both act on this same
        /// instance.
        /// </summary>
        WebClient webClient;
        public MainWindow()
        {

            downurl = Config.UpdateZipUrl;
            zipfile = Path.Combine(Config.HttpCache, string.Format("\u004E\u0065\u0074\u0041\u006E\u0061\u006C\u0079\u007A\u0065\u0072\u005F\u007B\u0030\u007D\u002E\u007A\u0069\u0070", DateTime.Now.ToLocalTime().ToString("\u0079\u0079\u0079\u0079\u004D\u004D\u0064\u0064\u0068\u0068\u006D\u006D\u0073\u0073")));
            updatebat = Path.Combine(Config.HttpCache, string.Format("\u004E\u0065\u0074\u0041\u006E\u0061\u006C\u0079\u007A\u0065\u0072\u005F\u007B\u0030\u007D\u002E\u0062\u0061\u0074", DateTime.Now.ToLocalTime().ToString("\u0079\u0079\u0079\u0079\u004D\u004D\u0064\u0064\u0068\u0068\u006D\u006D\u0073\u0073")));
            // The cache folder must exist before DownloadFileAsync writes the archive or
            // WriteUpdateScript writes the script; the call does nothing if the folder is already
            // there.
            Directory.CreateDirectory(Config.HttpCache);
            webClient = new WebClient();
            InitializeComponent();
            // The handlers are attached once here, so each later download reports through the same
            // two callbacks.
            webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            webClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;

        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            // A version check runs as soon as the window has loaded, with no click needed.
            CheckVersion();
        }

        private delegate void AppendLogDelegate(string msg);
        /// <summary>
        /// Fetches the manifest from Config.UpdateUrl, compares its version with
        /// NetAnalyzerVersion.Version and writes each step to the info box.
        /// </summary>
        public void CheckVersion()
        {
            this.txtCheckInfo.Text = "";
            // Download stays disabled unless this check finds a newer build, so a failed check
            // leaves it off.
            this.btnDownload.IsEnabled = false;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                this.msgDisplay("\u68C0\u67E5\u4E2D\u002C\u8BF7\u7A0D\u5019\u002E\u002E\u002E");
                doc.Load(Config.UpdateUrl);

                this.msgDisplay("\u68C0\u67E5\u5B8C\u6BD5");
                this.msgDisplay("\u5206\u6790\u7EC3\u4E60");
                XmlNode versionnode = doc.SelectSingleNode("\u004E\u0065\u0074\u0041\u006E\u0061\u006C\u0079\u007A\u0065\u0072\u005F\u0055\u0070\u0064\u0061\u0074\u0065\u002F\u0055\u0070\u0064\u0061\u0074\u0065\u002F\u004E\u0065\u0074\u0041\u006E\u0061\u006C\u0079\u007A\u0065\u0072\u56FE\u8BBA\u7248\u672C\u53F7");
                String[] sncl = versionnode.InnerText.Split('.');
                String[] sncn = NetAnalyzerVersion.Version.Split('.');
                if (versionnode.InnerText.Equals(NetAnalyzerVersion.Version) || int.Parse(sncl[3]) <= int.Parse(sncn[3]))
                {
                    this.msgDisplay("\u524D\u6BB5\u66F4\u65B0\u5B8C\u6BD5\uFF0C\u672A\u53D1\u73B0\u65B0\u7248\u672C");
                }
                else
                {
                    this.btnDownload.IsEnabled = true;
                    this.msgDisplay("\u53D1\u73B0\u65B0\u7248\u672C\u3010" + versionnode.InnerText + "\u3011,\u8BF7\u66F4\u65B0");
                    XmlNodeList doclistsall = doc.SelectNodes("\u004E\u0065\u0074\u0041\u006E\u0061\u006C\u0079\u007A\u0065\u0072\u005F\u0055\u0070\u0064\u0061\u0074\u0065\u002F\u0055\u0070\u0064\u0061\u0074\u0065\u002F\u004E\u0065\u0074\u0041\u006E\u0061\u006C\u0079\u007A\u0065\u0072\u56FE\u8BBA\u7248\u672C\u53F7");
                    XmlNodeList doclists = doc.SelectNodes("\u004E\u0065\u0074\u0041\u006E\u0061\u006C\u0079\u007A\u0065\u0072\u005F\u0055\u0070\u0064\u0061\u0074\u0065\u002F\u0055\u0070\u0064\u0061\u0074\u0065\u002F\u004E\u0065\u0074\u0041\u006E\u0061\u006C\u0079\u007A\u0065\u0072\u66F4\u65B0\u6587\u4EF6\u5217\u8868/file");
                    this.msgDisplay("\u66F4\u65B0\u5185\u5BB9");
                    // Each file node in the update list is printed as one line under the
                    // update-content heading.
                    foreach (XmlNode node in doclists)
                    {
                        this.msgDisplay(node.InnerText);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in loading or parsing ends up here; the exception message is shown
                // between fixed hint lines, and the download button stays disabled.
                this.msgDisplay("\u68C0\u67E5\u5931\u8D25");
                this.msgDisplay(ex.Message + "\r\n");
                this.msgDisplay("\u68C0\u67E5\u5931\u8D25\uFF0C\u8BF7\u8FD0\u884C\u7A0B\u5E8F\u6839\u76EE\uFF1A");
                this.msgDisplay("\u8011\u5FC3\u68C0\u67E5UpdateLog\u76EE\u5F55\u4E0B\u7684");
                this.msgDisplay("\u66F4\u65B0js\u6587\u4EF6\u5217\u8868\uFF0C\u7ED9\u9700\u8981\u66F4\u65B0\u7684\u6587\u4EF6\u6DFB\u52A0 <file></file>\u8282\u70B9\u3002");
                this.msgDisplay("\u4E5F\u53EF\u80FD\u662F\u8BBF\u95EE\u8D85\u65F6\uFF0C\u7B49\u5F85\u7A0D\u540E\u8BBF\u95EE\uFF1A");
            }
        }

        /// <summary>
        /// Dispatcher.Invoke runs the append on the UI thread and waits for it, so this may be
        /// called from any thread.
        /// </summary>
        private void msgDisplay(string msg)
        {
            this.Dispatcher.Invoke(new AppendLogDelegate(AppendCheckInfo), msg);
        }

        private void AppendCheckInfo(string msg)
        {
            // Each message becomes one line, because CRLF is appended after it.
            this.txtCheckInfo.Text = this.txtCheckInfo.Text + msg + "\r\n";
        }

        #region Download
        private delegate void SimpleCallback();

        private void btnDownload_Click(object sender, EventArgs e)
        {
            this.btnCancel.IsEnabled = true;
            this.DLNetVersion();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.CancelDownload();
            this.btnCancel.IsEnabled = false;
        }

        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            CheckVersion();
        }
        
        /// <summary>
        /// Builds the update batch script line by line from string lookups keyed by integer, and
        /// writes it to updatebat.
        /// </summary>
        void WriteUpdateScript()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(PNJV9ipxluf7lkdZhO.DDfYellI1OZNoW5Z3n.NqASqBMos(870));
            sb.AppendLine(PNJV9ipxluf7lkdZhO.DDfYellI1OZNoW5Z3n.NqASqBMos(892));
            sb.AppendLine(PNJV9ipxluf7lkdZhO.DDfYellI1OZNoW5Z3n.NqASqBMos(950));
            sb.AppendLine(PNJV9ipxluf7lkdZhO.DDfYellI1OZNoW5Z3n.NqASqBMos(996));
            // The application startup folder is spliced between two looked-up pieces of this line.
            sb.AppendLine(PNJV9ipxluf7lkdZhO.DDfYellI1OZNoW5Z3n.NqASqBMos(1034) + System.Windows.Forms.Application.StartupPath + PNJV9ipxluf7lkdZhO.DDfYellI1OZNoW5Z3n.NqASqBMos(1040));
            sb.AppendLine(PNJV9ipxluf7lkdZhO.DDfYellI1OZNoW5Z3n.NqASqBMos(1078));
            sb.AppendLine(PNJV9ipxluf7lkdZhO.DDfYellI1OZNoW5Z3n.NqASqBMos(1108));
            // The archive path is wrapped between two copies of the same looked-up piece.
            sb.AppendLine(PNJV9ipxluf7lkdZhO.DDfYellI1OZNoW5Z3n.NqASqBMos(1034) + this.zipfile + PNJV9ipxluf7lkdZhO.DDfYellI1OZNoW5Z3n.NqASqBMos(1034));
            sb.AppendLine(PNJV9ipxluf7lkdZhO.DDfYellI1OZNoW5Z3n.NqASqBMos(1164));
            // The file is written with Encoding.Default, the system's default encoding, instead of
            // UTF-8.
            File.WriteAllText(this.updatebat, sb.ToString(), Encoding.Default);
        }

        //描述:开始下载
        private void DLNetVersion()
        {
            // Resets progress and locks download and check so that a second download cannot start
            // while this one is in flight; OnDownloadCompleted unlocks them again.
            this.pgrProcess.Value = 0;
            this.labInfo.Text = "";
            btnCancel.IsEnabled = true;
            this.btnDownload.IsEnabled = false;
            this.btnCheck.IsEnabled = false;
            System.Threading.Thread downloadThread = new System.Threading.Thread(
                new System.Threading.ThreadStart(StartDownload));
            // As a background thread, it will not keep the process alive if the window closes.
            downloadThread.IsBackground = true;
            downloadThread.Start();
        }

        #endregion
        //描述:取消下载
        private void CancelDownload()
        {
            // Cancelling raises DownloadFileCompleted with Cancelled set, which reaches
            // OnDownloadCompleted with a null error and shows the fallback label text.
            webClient.CancelAsync();
        }

        private void StartDownload()
        {
            // Any transfer still pending on the shared client is cancelled before the new one
            // starts.
            if (webClient.IsBusy)
            {
                webClient.CancelAsync();
            }
            webClient.DownloadFileAsync(new Uri(downurl), zipfile);
        }

        private delegate void DownloadProgressDelegate(int totalNum, int num, int proc);
        //描述:下载进度回调执行事件。
        private void UpdateProgress(int totalNum, int num, int proc)
        {
            // The byte counts arrive cast to int and are shown in whole kilobytes by integer
            // division; for example, num 52300 becomes 51K.
            this.pgrProcess.Maximum = totalNum;
            this.pgrProcess.Value = num;
            this.labInfo.Text = "\u6B63\u5728\u4E0B\u8F7D:" + (num / 1024).ToString() + "K\u002F\u603B\u5171:" + (totalNum / 1024).ToString() + "K  \u5DF2\u5B8C\u6210" + proc.ToString() + "%";
        }

        private delegate void DownloadCompletedDelegate(bool isCompleted, string error);
        //描述:完成下载; 下载失败时 error 为其错误信息, 取消时为 null
        private void OnDownloadCompleted(bool isCompleted, string error)
        {
            // isCompleted is true only when the download neither failed nor was cancelled.
            if (isCompleted)
            {
                this.labInfo.Text = "\u540C\u6B65\u66F4\u65B0:\u5B8C\u6BD5\u3002";
                try
                {
                    if (System.Windows.MessageBox.Show("\u66F4\u65B0\u5B8C\u6BD5\uFF0C\u7A0B\u5E8F\u4F1A\u81EA\u52A8\u5173\u95ED\u4EE5\u5E94\u7528\u66F4\u65B0\uFF0C\u91CD\u542F\u7EC8\u6B62\u4F1A\u5F71\u54CD\u66F4\u65B0\uFF01", "\u63D0\u914D", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question) == MessageBoxResult.OK)
                    {
                        WriteUpdateScript();
                        Process.Start(this.updatebat);
                        // The process exits right after starting the script, so the code after
                        // this if block does not run on this path.
                        Environment.Exit(0);
                    }
                }
                catch (Exception)
                {
                    // Raised if writing or starting the script fails; OK opens Config.HostWeb
                    // instead.
                    if (System.Windows.MessageBox.Show("\u0055\u0070\u0064\u0061\u0074\u0065\u002E\u007A\u0069\u0070\u8BBF\u95EE\u5931\u8D25\uFF0C\u662F\u5426\u8BBF\u95EE\u7F51\u9875\u67E5\u4E0B\u8F7D\u65B0\u7248\uFF1F", "\u63D0\u914D", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question) == MessageBoxResult.OK)
                    {
                        Process.Start(Config.HostWeb);
                    }
                }
            }
            else
            {
                // A null error means the user cancelled, so fixed text is shown in place of an
                // error message.
                this.labInfo.Text = error ?? "\u4E0B\u8F7D:\u5B9E\u4F8B\u88AB\u53D6\u6D88\u3002";
            }
            // Reached after a failure, a cancel, or when the user answers Cancel to the confirm
            // dialog, so the buttons are re-enabled in every case that does not exit.
            this.pgrProcess.Value = 0;
            this.btnDownload.IsEnabled = true;
            this.btnCheck.IsEnabled = true;
            btnCancel.IsEnabled = false;
        }
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // The long byte counts are cast to int before being passed to UpdateProgress on the UI
            // thread.
            this.Dispatcher.Invoke(new DownloadProgressDelegate(UpdateProgress), (int)e.TotalBytesToReceive, (int)e.BytesReceived, e.ProgressPercentage);
        }
        private void WebClient_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Success needs both no cancel and no error; a cancel passes null so that
            // OnDownloadCompleted can tell it apart from a failure.
            if (!e.Cancelled && e.Error == null)
            {
                this.Dispatcher.Invoke(new DownloadCompletedDelegate(OnDownloadCompleted), true, null);
            }
            else
            {
                this.Dispatcher.Invoke(new DownloadCompletedDelegate(OnDownloadCompleted), false, e.Cancelled ? null : e.Error.Message);
            }
        }
    }
}
