/*
 * Lets the user pick a local network interface and apply or remove a router script for it. On
 * load, the combo box is filled from NetTools.GetIPConfig. The Set and Clear buttons run the
 * script built for the selected item and record the outcome in its IsSet flag.
 */
using Fluent;
using NetAnalyzer.Unitls;
using static NetAnalyzer.Unitls.Config;
using NetAnalyzer.Unitls.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// WinLocalCaputre.xaml 的交互逻辑
    /// </summary>
    public partial class WinLocalCaputre : RibbonWindow
    {
        public WinLocalCaputre()
        {
            InitializeComponent();
        }

        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            loadDevice();
        }

        /// <summary>
        /// Only interfaces with a gateway are listed, and the first is preselected so the buttons
        /// have a target.
        /// </summary>
        private void loadDevice()
        {
            var list = NetTools.GetIPConfig();
            foreach (var item in list)
            {
                if (!String.IsNullOrEmpty(item.IPGateway))
                    cbxIpHost.Items.Add(item);
            }
            if (cbxIpHost.Items.Count > 0)
            {
                cbxIpHost.SelectedIndex = 0;
            }
        }

        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            // With nothing listed or nothing selected, the click does nothing.
            if (cbxIpHost.Items.Count == 0)
            {
                return;
            }
            var item = cbxIpHost.SelectedItem as NetItem;
            if (item != null)
            {
                try
                {
                    // Failures are shown in a message box. IsSet is assigned after the catch, so
                    // it becomes true even when the script threw.
                    NetTools.Run(NetTools.GetRouterSctipt(true, item));
                }
                catch (Exception ex)
                {

                    NMessageBox.Show(this, ex.Message, "NetAnalyzer提示", NMessageButton.OK, null, 200);
                }
                item.IsSet = true;
            }

        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            if (cbxIpHost.Items.Count == 0)
            {
                return;
            }
            var item = cbxIpHost.SelectedItem as NetItem;
            if (item != null)
            {
                try
                {
                    // Same flow as btnSet_Click, passing false to GetRouterSctipt and resetting
                    // IsSet afterwards.
                    NetTools.Run(NetTools.GetRouterSctipt(false, item));
                }
                catch (Exception ex)
                {
                    NMessageBox.Show(this, ex.Message, "NetAnalyzer提示", NMessageButton.OK, null, 200);
                }
                item.IsSet = false;
            }
        }
    }
}
