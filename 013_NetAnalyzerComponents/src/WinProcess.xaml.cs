/*
 * Lets the user pick running processes and turns their ports into a capture filter string.
 * LoadProcess fetches the process list on a background thread and adds each row on the UI thread
 * through Dispatcher.Invoke; the refresh and show-all buttons reload the list. On start,
 * DisplayFilter joins one clause per port of each checked process. A non-empty result is stored in
 * filterResult and closes the dialog with true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Fluent;
using NetAnalyzer.Core;
using NetAnalyzer.Core.ProcessManager;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// WinProcess.xaml 的交互逻辑
    /// </summary>
    public partial class WinProcess : RibbonWindow
    {
        /// <summary>
        /// Set only by SetResult; it stays null unless start was pressed with a valid selection.
        /// </summary>
        public string filterResult { get; set; }
        /// <summary>
        /// Format template where {0} is the lower-cased protocol and {1} the port, for example " (
        /// tcp port 80 )".
        /// </summary>
        string filterModelsNoIP = " ( {0} port {1} )";


        public WinProcess()
        {
            InitializeComponent();
        }

        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadProcess();
            lstProcess.Background = new SolidColorBrush(Config.Theme.General_Background);
            lstProcess.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);

            labLoadInfo.Background = new SolidColorBrush(Config.Theme.General_Background);
            labLoadInfo.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            labLoadInfo.BorderBrush = new SolidColorBrush(Config.Theme.BorderColor);
        }

        private void LoadProcess()
        {
            lstProcess.Items.Clear();
            // The checkbox state is read here on the UI thread because the worker thread cannot
            // touch WPF controls.
            bool isLoadAll = btnCheckAll.IsChecked.Value;
            labLoadInfo.Visibility = System.Windows.Visibility.Visible;
            txtStatus.Text = "正在加载进程……";
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                var itemList = NetProcessAPI.loadProcess(isLoadAll);
                foreach (var item in itemList)
                {
                    // Each row is built in its own synchronous Invoke, so rows appear one by one;
                    // the icon conversion also runs on the UI thread.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        BitmapSource imgSource = Tools.BitmapToBitmapSource(item.Icon.ToBitmap());
                        ProcessItem pi = new ProcessItem();
                        pi.LoadInfo(item.Name, imgSource, item.Protocol, item.PortList);
                        pi.Tag = item;
                        lstProcess.Items.Add(pi);
                    }));
                }
                Dispatcher.Invoke(new Action(() =>
                {
                    labLoadInfo.Visibility = System.Windows.Visibility.Hidden;
                    txtStatus.Text = "加载完成";
                }));
            }));
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            // As a background thread, the worker does not keep the process alive after the
            // application exits.
            thread.IsBackground = true;
            thread.Start();
        }

        private void btnRefash_Click(object sender, RoutedEventArgs e)
        {
            LoadProcess();
        }

        private void btnCheckAll_Click(object sender, RoutedEventArgs e)
        {
            LoadProcess();
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            SetResult();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void SetResult()
        {
            this.filterResult = DisplayFilter();
            if (string.IsNullOrEmpty(this.filterResult))
            {
                Unitls.UI.NMessageBox.Show(this, "请设置选择进程！", "提示", Unitls.UI.NMessageButton.OK, Unitls.UI.NMesageIcon.Warning);
            }
            else
            {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// Example: a checked process with Protocol "TCP" and ports 80 and 443 gives " ( tcp port
        /// 80 ) or  ( tcp port 443 ) or ". Removing from the last " or " leaves " ( tcp port 80 )
        /// or  ( tcp port 443 )". If nothing is checked, or the checked processes have no ports,
        /// the result is empty and SetResult shows a warning instead of closing.
        /// </summary>
        private string DisplayFilter()
        {
            StringBuilder sbPort = new StringBuilder();
            foreach (ProcessItem item in lstProcess.Items)
            {
                if (!item.IsChecked) continue;
                // Tag holds the core ProcessItem that LoadProcess attached, which is different
                // from the list's own ProcessItem control with the same short name.
                NetAnalyzer.Core.ProcessManager.ProcessItem pi = item.Tag as NetAnalyzer.Core.ProcessManager.ProcessItem;
                foreach (int port in pi.PortList)
                {
                    sbPort.Append(string.Format(filterModelsNoIP + " or ", pi.Protocol.ToLower(), port.ToString()));
                }
            }
            string filterStr = sbPort.ToString();
            string filter = "";
            if (!string.IsNullOrEmpty(filterStr))
            {
                filter = filterStr.Remove(filterStr.LastIndexOf(" or "));
            }
            return filter;
        }

    }
}
