/*
 * A ribbon window that shows one byte payload in a read-only WinForms hex editor hosted inside
 * WPF. LoadData sets RawData, which every action uses: saving, converting, external tools and the
 * script window. The recognition panel lists items found in the hex editor's data. Selecting an
 * item selects its byte range and sets Filter, which the save-selection dialog then uses. CvrtHex
 * must be assigned before the window loads for the convert button to appear.
 */
using Fluent;
using NetAnalyzer.Components.Com;
using NetAnalyzer.Components.DataRecognition;
using NetAnalyzer.Components.EvalRun;
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using wf = System.Windows.Forms;
namespace NetAnalyzer.Components
{
    /// <summary>
    /// PayloadDataViewer.xaml 的交互逻辑
    /// </summary>
    public partial class PayloadDataViewer : RibbonWindow
    {
        /// <summary>
        /// The WinForms editor becomes the child of the HexEditor host element in the constructor.
        /// </summary>
        public NetAnalyzer.Unitls.HexEditor hexCore = new Unitls.HexEditor();
        public PayloadDataViewer()
        {
            InitializeComponent();
            hexCore.Dock = wf.DockStyle.Fill;
            hexCore.ReadOnly = true;
            hexCore.Font = new System.Drawing.Font("consolas", 10);
            this.HexEditor.Child = hexCore;
            // The WinForms control needs System.Drawing colours, so the WPF theme colours are
            // converted.
            hexCore.BackColor = Config.Theme.General_Background.ColorConvert();
            hexCore.ForeColor = Config.Theme.Header_ForeGround.ColorConvert();
            this.LstScanResult.Background = new SolidColorBrush(Config.Theme.General_Background);
            this.LstScanResult.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            this.btnClose.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            this.btnClose.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
        }
        /// <summary>
        /// Set by the opener, such as PayloadToolBar, and called with the raw bytes and a null
        /// second argument.
        /// </summary>
        public ConvertFormShow_hex CvrtHex;
        byte[] RawData = null;
        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Checked once at load, so assigning CvrtHex afterwards does not reveal the button.
            btnConvert.Visibility = CvrtHex == null ? Visibility.Collapsed : Visibility.Visible;
        }
        /// <summary>
        /// Empty until a recognition result is selected; only the save-selection dialog uses it.
        /// </summary>
        public string Filter = "";
        public void LoadData(byte[] data)
        {
            // Null becomes an empty array, so the count reads "0 Bytes" and the editor gets an
            // empty buffer.
            if (data == null)
                RawData = new byte[] { };
            else
                RawData = data;
            this.txtTotalCount.Text = $"总字节数：{RawData.Length} Bytes";
            this.hexCore.LoadData(RawData);
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Saves the whole payload with no file type filter.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            wf.SaveFileDialog sfile = new wf.SaveFileDialog();
            if (sfile.ShowDialog() == wf.DialogResult.OK)
            {
                System.IO.File.WriteAllBytes(sfile.FileName, RawData);
            }
        }

        /// <summary>
        /// Saves only the editor's current selection, offering the filter from the last selected
        /// recognition item.
        /// </summary>
        private void btnSave_Sel_Click(object sender, RoutedEventArgs e)
        {
            byte[] buffer = hexCore.GetSelectData();
            if (buffer == null || buffer.Length == 0)
            {
                NTips.Show(this, "请选择要保存的数据。", 3000);
            }
            else
            {
                wf.SaveFileDialog sfile = new wf.SaveFileDialog();
                sfile.Filter = Filter;
                if (sfile.ShowDialog() == wf.DialogResult.OK)
                {
                    System.IO.File.WriteAllBytes(sfile.FileName, buffer);
                }
            }
        }

        private void btnConvert_Click(object sender, RoutedEventArgs e)
        {
            if (CvrtHex == null)
            {
                NetAnalyzer.Unitls.UI.NTips.Show(this, "没有注册句柄。", 3000);
                return;
            }
            CvrtHex(RawData, null);
        }

        private void BtnStreamData_Click(object sender, RoutedEventArgs e)
        {
            // LoadData never stores null, so this check only catches a window whose LoadData was
            // never called; an empty payload passes.
            if (RawData == null)
            {
                NetAnalyzer.Unitls.UI.NTips.Show(this, "数据为空，执行失败。", 3000);
                return;
            }
            NetAnalyzer.Unitls.Tools.StartProcess("DataTransfer", RawData, this);

        }

        private void BtnFenlerenExpress_Click(object sender, RoutedEventArgs e)
        {
            if (RawData == null)
            {
                NetAnalyzer.Unitls.UI.NTips.Show(this, "数据为空，执行失败。", 3000);
                return;
            }
            Unitls.Tools.StartProcess("FenlerenExpress", RawData, this);
        }

        private void BtnAutoCmdLine_Click(object sender, RoutedEventArgs e)
        {
            WinCmdEval win = new WinCmdEval();
            win.LoadData(RawData);
            win.Show();
        }

        /// <summary>
        /// 打开脚本执行窗口
        /// </summary>
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            if (RawData == null)
            {
                NetAnalyzer.Unitls.UI.NTips.Show(this, "数据为空，执行失败。", 3000);
                return;
            }
            WinCmdEval win = new WinCmdEval();
            win.LoadData(RawData);
            win.Show();
        }

        private void btnAutoRec_Click(object sender, RoutedEventArgs e)
        {
            // The list is cleared first so repeated scans don't pile up, and the panel is opened
            // before scanning.
            LstScanResult.Items.Clear();
            ShowRecPanel(true);
            DataRecognitionItem[] datas = NetAnalyzer.Core.DataRecognition.Rec(hexCore);
            foreach (DataRecognitionItem data in datas)
            {
                LstScanResult.Items.Add(data);
            }
        }

        private void btnSetAddRec_Click(object sender, RoutedEventArgs e)
        {
            byte[] data = hexCore.GetSelectData();
            if (data == null || data.Length == 0)
            {
                NetAnalyzer.Unitls.UI.NTips.Show(this, "请先选择数据。", 3000);
            }
            else
            {
                PayloadDataRecConfigxaml win = new PayloadDataRecConfigxaml();
                win.Owner = this;
                win.IsAdd = true;
                win.loadData(data);
                win.ShowDialog();
            }
        }

        private void btnSetAutoRec_Click(object sender, RoutedEventArgs e)
        {
            WinDataRecManager win = new WinDataRecManager();
            win.Owner = this;
            win.ShowDialog();
        }

        private void LstScanResult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataRecognitionItem item = LstScanResult.SelectedItem as DataRecognitionItem;
            if (item != null)
            {
                // For an item with Name "PNG" and ExtName "png" this gives
                // "PNG文件(自动识别)|*.png|其他类型|*.*".
                Filter = item.Name + "文件(自动识别)|*." + item.ExtName + "|其他类型|*.*";
                // The end is start plus length; an item at 16 with length 32 selects 16 to 48.
                this.hexCore.SelectData(item.RecStartIndex, item.RecStartIndex + item.RecLength);
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.ShowRecPanel(false);
        }
        public void ShowRecPanel(bool isShow)
        {
            grd_slip2.Visibility = isShow ? Visibility.Visible : Visibility.Hidden;
            // Column 2 is 200 wide when shown and 0 when hidden, so the Hidden panel takes no
            // space.
            grdMain.ColumnDefinitions[2].Width = new GridLength(isShow ? 200 : 0);
        }
    }
}
