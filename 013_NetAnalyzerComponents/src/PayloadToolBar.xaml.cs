/*
 * A toolbar tied to one text run inside a host rich text box. It can fold the run to a short grey
 * preview or show it in full, select all of its text, and open the raw bytes in PayloadDataViewer.
 * It can also save those bytes or pass them to external tools or the script window. The caller
 * fills Host, TextHost, HostParagraph, RawData, TextRun and CvrtHex before the control loads.
 */
using Fluent;
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using wf = System.Windows.Forms;
namespace NetAnalyzer.Components
{
    /// <summary>
    /// PayloadToolBar.xaml 的交互逻辑
    /// </summary>
    public partial class PayloadToolBar : UserControl
    {
        public ConvertFormShow_hex CvrtHex;
        Run tmpTextRun = null;
        public PayloadToolBar()
        {
            InitializeComponent();
            // Created once and reused as the folded preview, which swaps places with TextRun in
            // HostParagraph.
            tmpTextRun = new Run();
            tmpTextRun.Background = new SolidColorBrush(Colors.LightGray);
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // TextVisbility is read once at load, so TextRun must be set first or both buttons
            // stay collapsed.
            btnExpt.Visibility = this.TextVisbility;
            btnSelectAll.Visibility = this.TextVisbility;
        }
        public Visibility TextVisbility
        {
            get
            {
                if (TextRun == null || string.IsNullOrEmpty(TextRun.Text))
                    return Visibility.Collapsed;
                else return Visibility.Visible;
            }
        }

        public Window Host { get; set; }
        public RichTextBox TextHost { get; set; }
        public Paragraph HostParagraph { get; set; }
        public byte[] RawData { get; set; }
        public Run TextRun { get; set; }



        private void btnExpt_Click(object sender, RoutedEventArgs e)
        {
            if (TextRun == null)
                return;
            // The preview keeps at most 100 characters plus "..." and padding; a 250-character run
            // shows its first 100.
            string val = TextRun.Text.Substring(0, TextRun.Text.Length > 100 ? 100 : TextRun.Text.Length) + "...          ";
            // Removing CR and turning LF into a space keeps the preview on one line.
            val = val.Replace("\r", "").Replace("\n", " ");
            tmpTextRun.Text = val;
            // Whichever run is missing is added back at the end of the paragraph's inlines, and
            // the icon shows plus when folded and minus when expanded.
            if (HostParagraph.Inlines.Contains(TextRun))
            {
                HostParagraph.Inlines.Remove(TextRun);
                HostParagraph.Inlines.Add(tmpTextRun);
                btnExpt.Icon = Components.Properties.Resources.iconPlus.BitmapToBitmapSource();
            }
            else
            {
                HostParagraph.Inlines.Remove(tmpTextRun);
                HostParagraph.Inlines.Add(TextRun);
                btnExpt.Icon = Components.Properties.Resources.iconSub.BitmapToBitmapSource();
            }

        }
        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (TextRun == null || TextHost == null)
                return;
            // An expanded run is selected at once; a folded one is expanded first so the selection
            // covers the full text.
            if (HostParagraph.Inlines.Contains(TextRun))
            {
                TextHost.Selection.Select(TextRun.ContentStart, TextRun.ContentEnd);
                TextHost.Focus();
                return;
            }

            HostParagraph.Inlines.Remove(tmpTextRun);
            HostParagraph.Inlines.Add(TextRun);
            btnExpt.Icon = Components.Properties.Resources.iconSub.BitmapToBitmapSource();

            TextHost.Selection.Select(TextRun.ContentStart, TextRun.ContentEnd);
            TextHost.Focus();
        }

        private void btnRawData_Click(object sender, RoutedEventArgs e)
        {

            PayloadDataViewer win = new PayloadDataViewer();
            // Passing CvrtHex on lets the viewer show its convert button; the viewer opens
            // modally, owned by Host.
            win.CvrtHex = this.CvrtHex;
            win.LoadData(RawData);
            win.Owner = Host;
            win.ShowDialog();
        }

        private void btnSaveData_Click(object sender, RoutedEventArgs e)
        {
            wf.SaveFileDialog sfile = new wf.SaveFileDialog();
            sfile.Filter = "文本文件(*.txt,*.html,*.js,*.css)|*.txt,*.html,*.js,*.css|图片文件 (*.jpg,*.png,*.gif)|*.jpg,*.png,*.gif|其他文件(*.*)|*.*";
            if (sfile.ShowDialog() == wf.DialogResult.OK)
            {
                System.IO.File.WriteAllBytes(sfile.FileName, RawData);
            }
        }

        private void BtnRawDataAnalyzer_Click(object sender, RoutedEventArgs e)
        {
            if (RawData == null)
            {
                // Tips are shown over the Host window, not this control.
                NetAnalyzer.Unitls.UI.NTips.Show(this.Host, "数据为空，执行失败。", 3000);
                return;
            }
            NetAnalyzer.Unitls.Tools.StartProcess("DataTransfer", RawData, Host);

        }

        private void BtnFenlerenExpress_Click(object sender, RoutedEventArgs e)
        {
            if (RawData == null)
            {
                NetAnalyzer.Unitls.UI.NTips.Show(this.Host, "数据为空，执行失败。", 3000);
                return;
            }
            Unitls.Tools.StartProcess("FenlerenExpress", RawData, Host);
        }

        /// <summary>
        /// 打开脚本执行窗口
        /// </summary>
        private void BtnAutoCmdLine_Click(object sender, RoutedEventArgs e)
        {
            if (RawData == null)
            {
                NetAnalyzer.Unitls.UI.NTips.Show(this.Host, "数据为空，执行失败。", 3000);
                return;
            }
            NetAnalyzer.Components.EvalRun.WinCmdEval win = new EvalRun.WinCmdEval();
            win.LoadData(RawData);
            win.Show();
        }
    }
    public class TextModel
    {
        public string Text { get; set; }
        public Brush Brush { get; set; }
    }
}
