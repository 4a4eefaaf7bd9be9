/*
 * Hosts a command-line control in a ribbon window and feeds it input. The constructor applies
 * theme colours and syncs the encoding toggles with the configured encoding. It then adds one
 * CtrCmdLine, with this window as its host, to CvHost. Bytes from a file or a hex-string dialog
 * are turned into text and placed in the command box of the last control in CvHost; the run and
 * conversion buttons act on that same control. The chosen encoding is kept in
 * Config.Common.EncodingStr and mirrored in tagEncode, which conversion buttons put in place of
 * "$ecode" in their expressions.
 */
using System;
using System.Windows;
using System.IO;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using NetAnalyzer.Unitls.UI;
using NetAnalyzer.Unitls;
using NetAnalyzer.Components.Com;
using Fluent;
namespace NetAnalyzer.Components.EvalRun
{
    /// <summary>
    /// WinCmdEval.xaml 的交互逻辑
    /// </summary>
    public partial class WinCmdEval : Fluent.RibbonWindow
    {
        public WinCmdEval()
        {
            InitializeComponent();
            // SetEncodeUI runs here so tagEncode holds the configured encoding before any
            // conversion button can be clicked.
            ChangeTheme();
            SetEncodeUI();
            CtrCmdLine ctr = new CtrCmdLine();
            ctr.Host = this;
            // Until this Add runs, GetActionCtrlLine returns null and the load, run and convert
            // handlers have no control to act on.
            CvHost.Children.Add(ctr);
        }

        /// <summary>
        /// 更改主题
        /// </summary>
        public void ChangeTheme()
        {
            // Colours are read from Config.Theme on each call, so calling this again applies
            // whatever theme is current.
            srcMain.Background = new SolidColorBrush(Config.Theme.General_Background);
            CvHost.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
        }


        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Read only by BtnStatusShowData_Click, which copies it unchanged into a WinContent text
        /// box.
        /// </summary>
        public string DataStr { get; set; }

        private void MeunHexCopy_Click(object sender, RoutedEventArgs e)
        {

        }

        private void MeunSpite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The string is converted to bytes and loaded; any exception from parsing or
                // loading is shown as a three-second tip instead of escaping the handler.
                string str = "";
                byte[] datas = FormatTools.StrToArry(str);
                LoadData(datas);
            }
            catch (Exception ex)
            {
                NTips.Show(this, ex.Message, 3000);
            }

        }

        private void MeunAddStr_Click(object sender, RoutedEventArgs e)
        {
            WinHexStrToBytes win = new WinHexStrToBytes();
            win.Owner = this;
            // Data is loaded only when the dialog closes with a true result; cancelling leaves the
            // command box as it was.
            if (win.ShowDialog().Value)
            {
                LoadData(win.Data);
            }
        }

        private void BtnFormFile_Click(object sender, RoutedEventArgs e)
        {
            // Uses the Windows Forms file dialog; the whole file is read into memory, and read
            // errors such as a missing or locked file appear as a tip.
            System.Windows.Forms.OpenFileDialog openFileDlg = new System.Windows.Forms.OpenFileDialog();
            if (openFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    byte[] datas = File.ReadAllBytes(openFileDlg.FileName);
                    LoadData(datas);
                }
                catch (Exception ex)
                {
                    NTips.Show(this, ex.Message, 3000);
                }
            }
        }

        private void BtnFormData_Click(object sender, RoutedEventArgs e)
        {
            WinHexStrToBytes win = new WinHexStrToBytes();
            win.Owner = this;
            if (win.ShowDialog().Value)
            {
                LoadData(win.Data);
            }
        }

        #region 转换编码
        /// <summary>
        /// Holds the lower-case encoding token that replaces "$ecode"; the constructor overwrites
        /// this initial value through SetEncodeUI.
        /// </summary>
        private string tagEncode = "ASCII";

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void SetEncodeUI()
        {
            // All six toggles are cleared first so that exactly one is checked after the switch.
            btnAscii.IsChecked = btnUtf8.IsChecked = btnUtf8_nbom.IsChecked = btnGb2312.IsChecked = btnBig5.IsChecked = btnUnicode.IsChecked = false;
            // Matching is case-insensitive; for example, "gbk" becomes "GBK", checks btnGb2312 and
            // gives the token "gbk". Any unrecognised value falls back to ASCII.
            switch (Config.Common.EncodingStr.ToUpper())
            {
                case "ASCII":
                    btnAscii.IsChecked = true;
                    tagEncode = "ASCII";
                    break;
                case "UTF-8":
                    btnUtf8.IsChecked = true;
                    tagEncode = "UTF-8";
                    break;
                case "UTF-8_NBOM":
                    btnUtf8_nbom.IsChecked = true;
                    // UTF-8_NBOM yields the same "utf-8" token as UTF-8, so these two toggles
                    // differ only in the string stored in config.
                    tagEncode = "UTF-8";
                    break;
                case "GBK":
                    btnGb2312.IsChecked = true;
                    tagEncode = "GBK";
                    break;
                case "BIG5":
                    btnBig5.IsChecked = true;
                    tagEncode = "BIG5";
                    break;
                case "UNICODE":
                    btnUnicode.IsChecked = true;
                    tagEncode = "UNICODE";
                    break;
                default:
                    btnAscii.IsChecked = true;
                    tagEncode = "ASCII";
                    break;
            }
            tagEncode = tagEncode.ToLower();
        }
        private void btnCode_Change(object sender, RoutedEventArgs e)
        {
            ToggleButton btn = sender as ToggleButton;
            if (btn != null)
            {
                // The clicked button's Tag is saved first and SetEncodeUI then re-reads it. The
                // toggles and tagEncode therefore follow the config and not the button's own
                // checked state, and a Tag outside the switch resets everything to ASCII.
                Config.Common.EncodingStr = btn.Tag.ToString();
                SetEncodeUI();
            }
        }
        #endregion

        public void LoadData(byte[] data)
        {
            // Replaces the command text rather than appending to it, so earlier input in the box
            // is lost.
            string str = FormatTools.RawDataFormat(data);
            var ctrl = GetActionCtrlLine();
            ctrl.txtCode.Text = str;
        }

        private void BtnRun_Click(object sender, RoutedEventArgs e)
        {
            var ctrl = GetActionCtrlLine();
            if (ctrl == null)
                return;
            ctrl.RunCmdLine();
        }

        private void btnCodeConvert_Click(object sender, RoutedEventArgs e)
        {
            // Each supported control type is handled the same way: its Tag becomes the expression
            // after "= ". For example, a Tag "x $ecode" with GBK selected becomes "= x gbk".
            string shell = "";
            if (sender is Fluent.Button)
            {
                var btn = sender as Fluent.Button;
                shell = "= " + btn.Tag.ToString();
            }
            else if (sender is SplitButton)
            {
                var btn = sender as SplitButton;
                shell = "= " + btn.Tag.ToString();
            }
            else if (sender is Fluent.MenuItem)
            {
                var btn = sender as Fluent.MenuItem;
                shell = "= " + btn.Tag.ToString();
            }
            else
            {
                // Any other sender type shows its name in a tip, and nothing is written or run.
                NTips.Show(this, "未知的转换控件：" + sender.ToString(), 3000);
                return;
            }
            shell = shell.Replace("$ecode", tagEncode);
            var ctrl = GetActionCtrlLine();
            if (ctrl == null)
                return;
            // Overwrites the command box and runs it at once, so a conversion discards whatever
            // the user had typed.
            ctrl.txtCode.Text = shell;
            ctrl.RunCmdLine();
        }

        /// <summary>
        /// 获取当前活动  Ctr
        /// </summary>
        /// <returns></returns>
        private CtrCmdLine GetActionCtrlLine()
        {
            // The last child is treated as the active control; the as-cast yields null when that
            // child is not a CtrCmdLine.
            if (CvHost.Children.Count > 0)
            {
                return CvHost.Children[CvHost.Children.Count - 1] as CtrCmdLine;
            }
            else
            {
                return null;
            }
        }

        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            WinDocument win = new WinDocument();
            // The method list comes from the first child of CvHost, and WinDocument renders it
            // when it loads.
            win.funList = (CvHost.Children[0] as CtrCmdLine).funList;
            win.ShowDialog();
        }

        private void CvHost_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void BtnStatusShowData_Click(object sender, RoutedEventArgs e)
        {
            WinContent win = new WinContent();
            // Setting Owner ties the modal window to this one, so it stays above it while open.
            win.Owner = this;
            win.txtData.Text = DataStr;
            win.ShowDialog();
        }
    }
}
