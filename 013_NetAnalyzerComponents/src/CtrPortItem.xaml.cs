/*
 * Lets the user attach one script for TCP and one for UDP. Each add button opens the script list
 * dialog and stores the chosen script's relative path in its Tag and the file name as its label.
 * It then parses the script to show its title in the paired text box. Each X button resets its
 * pair. A pair's state lives entirely in the button's Content and Tag and the text box's Text.
 */
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
namespace NetAnalyzer.Components
{
    /// <summary>
    /// CtrPortItem.xaml 的交互逻辑
    /// </summary>
    public partial class CtrPortItem : UserControl
    {
        public CtrPortItem()
        {
            InitializeComponent();
            // Theme colours are applied in code, and each pair of controls shares one brush
            // instance.
            this.txtTcpName.Background = this.txtUdpName.Background = new SolidColorBrush(Config.Theme.General_Background);
            this.txtTcpName.Foreground = this.txtUdpName.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            this.btnAddUdp.Background = this.btnAddTcp.Background = this.btnX2.Background = this.btnX1.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            this.btnAddUdp.Foreground = this.btnAddTcp.Foreground = this.btnX2.Foreground = this.btnX1.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);

        }
        private void btnAddTcp_Click(object sender, RoutedEventArgs e)
        {
            SetScriptContent(btnAddTcp, txtTcpName);
        }
        private void btnAddUdp_Click(object sender, RoutedEventArgs e)
        {
            SetScriptContent(btnAddUdp, txtUdpName);
        }


        /// <summary>
        /// Does nothing when the dialog is cancelled. On success the button keeps the path in Tag
        /// and the file name in Content, and the script title goes into the text box.
        /// </summary>
        private void SetScriptContent(Button tagButton, TextBox txtBox)
        {
            DataTrace.WinScriptList win = new DataTrace.WinScriptList();
            if (win.ShowDialog().Value)
            {
                tagButton.Content = System.IO.Path.GetFileName(win.SelectScript);
                tagButton.Tag = win.SelectScript;
                try
                {
                    MangoScriptLib.TraceManager tm = new MangoScriptLib.TraceManager();
                    // The full path is the script directory string followed directly by the
                    // relative name the dialog returned.
                    string fileName = Config.MangoScriptDir + win.SelectScript;
                    MangoScriptLib.ScriptAssem assem = tm.AssemCodeByFile(fileName);
                    txtBox.Text = assem.MainPage.MainBlock.Title;
                }
                catch (Exception ex)
                {
                    // If parsing fails the user chooses: Cancel resets the pair to the placeholder
                    // label, while OK keeps the script and uses its file name as the title.
                    NDialogResult rs = NMessageBox.Show(null, "当前脚本存在错误:" + ex.Message + "，可能会影响使用,是否继续配置？", "提示", NMessageButton.OKCancel, NMesageIcon.Warning, 200);
                    if (rs != NDialogResult.OK)
                    {
                        tagButton.Content = "<--添加脚本-->";
                        tagButton.Tag = "";
                        txtBox.Text = "";
                        return;
                    }
                    txtBox.Text = System.IO.Path.GetFileName(win.SelectScript);

                }
            }
        }

        private void btnX1_Click(object sender, RoutedEventArgs e)
        {
            // The text box is emptied only while it equals the button label, as after the
            // file-name fallback; a differing parsed title stays.
            if (this.txtTcpName.Text == this.btnAddTcp.Content.ToString())
            {
                this.txtTcpName.Text = "";
            }
            btnAddTcp.Content = "<--添加脚本-->";
            btnAddTcp.Tag = "";
        }

        private void btnX2_Click(object sender, RoutedEventArgs e)
        {
            if (this.txtUdpName.Text == this.btnAddUdp.Content.ToString())
            {
                this.txtUdpName.Text = "";
            }
            btnAddUdp.Content = "<--添加脚本-->";
            btnAddUdp.Tag = "";
        }
    }
}
