/*
 * Shows a themed window that lists installed plugins and scripts, lets the user turn each one on
 * or off, imports plugin packages into the mods folder, and saves the ignore list. On load,
 * LoadPluginsList fills lstPlugins with one CtrPluginsItem per plugin and per script. Selecting a
 * row copies its details into the text fields. btnEnable calls SetEnable on the selected row, and
 * btnOK writes Ex.ModsIgnoreList to Config.ModsIgnoreFile and then offers a restart.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Fluent;
using NetAnalyzer.ExTools;
using NetAnalyzer.API;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;


namespace NetAnalyzer.Components
{
    /// <summary>
    /// WinPluginsEditor.xaml 的交互逻辑
    /// </summary>
    public partial class WinPluginsEditor : RibbonWindow
    {
        /// <summary>
        /// Colors are applied after InitializeComponent because the named controls only exist once
        /// the XAML is loaded; the two buttons share one brush per property.
        /// </summary>
        public WinPluginsEditor()
        {
            InitializeComponent();
            LnkMoreplugs.TextDecorations = TextDecorations.Underline;
            btnEnable.Background = btnOK.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            btnEnable.Foreground = btnOK.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
            lstPlugins.Background = new SolidColorBrush(Config.Theme.General_Background);
        }

        /// <summary>
        /// Plugins are added before scripts, so all plugins are listed first. Plugin rows use the
        /// three-argument LoadInfo with the plugin object, and script rows use the two-argument
        /// overload. lstPlugins_SelectionChanged tells them apart by whether PluginItem is null.
        /// The list is not cleared first, so each call appends more rows.
        /// </summary>
        public void LoadPluginsList()
        {
            foreach (PlugeItem plugeitem in Ex.PluginList)
            {
                CtrPluginsItem cpi = new CtrPluginsItem();
                cpi.LoadInfo(plugeitem.Item, plugeitem.FileName,plugeitem.FilePath);
                lstPlugins.Items.Add(cpi);
            }
            foreach (ScriptItem item in Ex.ScripsList)
            {
                CtrPluginsItem cpi = new CtrPluginsItem();
                cpi.LoadInfo(item.FileName,item.FilePath);
                lstPlugins.Items.Add(cpi);
            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LoadPluginsList();
        }

        private void lstPlugins_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared, so the handler returns and the
            // fields keep their previous text.
            CtrPluginsItem cpi = lstPlugins.SelectedItem as CtrPluginsItem;
            if (cpi == null)
                return;
            // Script rows carry no plugin metadata, so version, author and URL show "--", and the
            // name and description are read back from the row's own labels.
            if (cpi.PluginItem == null)
            {
                txtName.Text = cpi.labName.Text;
                txtVer.Text = "--";
                txtAuther.Text = "--";
                txtUrl.Text = "--";
                txtDescp.Text = cpi.labDesc.Text;
            }
            else
            {
                txtName.Text = cpi.PluginItem.PluginName;
                txtVer.Text = cpi.PluginItem.Version;
                txtAuther.Text = cpi.PluginItem.PluginAuthor;
                txtUrl.Text = cpi.PluginItem.PluginUrl;
                txtDescp.Text = cpi.PluginItem.PluginDescription;
            }
            // The caption names the action a click would perform: the disable text when the row is
            // enabled, the enable text otherwise.
            btnEnable.Content = cpi.PluginEnable ? "禁 用" : "启 用";
        }

        private void txtUrl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Uri target;
            if (Uri.TryCreate(txtUrl.Text, UriKind.Absolute, out target)
                && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(txtUrl.Text);
            }
        }

        private void btnEnable_Click(object sender, RoutedEventArgs e)
        {
            CtrPluginsItem cpi = lstPlugins.SelectedItem as CtrPluginsItem;
            if (cpi == null)
                return;
            // The row control does the toggling; labNote is made visible after any toggle.
            cpi.SetEnable();
            labNote.Visibility = Visibility.Visible;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The ignore list is written before the prompt, so it is saved whether or not the user
            // agrees to restart.
            Tools.WriteByXML<List<string>>(Ex.ModsIgnoreList, Config.ModsIgnoreFile);
            NDialogResult result= NMessageBox.Show(this, "需要重新启动NetAnalyzer，插件配置才可以生效，\r\n是否现在就重新启动？", "重启提示", NMessageButton.YesNo);
            if (result == NDialogResult.Yes)
            {
                // Shutdown is requested first, then after a 100 ms pause a new process is launched
                // by the relative name NetAnalyzer.exe.
                Application.Current.Shutdown();
                System.Threading.Thread.Sleep(100);
                System.Diagnostics.Process.Start("NetAnalyzer.exe");
            }
            else
                labNote.Visibility = Visibility.Visible;
        }

        private void LnkMoreplugs_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://plugins.example/");
        }

        private void LnkplugsImport_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The Windows Forms dialog offers only .ntpk and .pim packages; cancelling does
            // nothing.
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Filter = "NetAnalyzer插件安装包(*.ntpk;*.pim)|*.ntpk;*.pim";
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // Any exception from extraction is shown as a message and not rethrown; a
                    // successful import still needs a restart before the plugin is loaded.
                    PackageTools.ExtractPacketageFile(ofd.FileName, Config.ModsPath);
                    NMessageBox.Show(this, "安装完成，请重新启动NetAnalyzer使当前插件生效。", "NetAnalyzer提示", NMessageButton.OK);
                }
                catch (Exception ex)
                {
                    NMessageBox.Show(this, "导入失败：" + ex.Message, "NetAnalyzer提示", NMessageButton.OK);
                }
            }
        }
    }
}
