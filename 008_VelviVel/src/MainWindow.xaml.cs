/*
 * Implements a script editor window that edits, saves, compiles and runs script files and shows
 * their trace output in a separate log window. Configuration is read before the window is built,
 * and the Loaded handler then feeds the reflected function list to the editor, restores window
 * size and either opens DataPath or loads a template. Running a script saves it, or writes a temp
 * copy, then compiles and executes it through TraceManager and renders the returned node tree into
 * one Paragraph appended to the log window. New, open and close share an unsaved-changes prompt in
 * which a failed or cancelled Save aborts the action. A recent-files list box is kept alongside
 * FileManager, and small tools convert selected text to binary, decimal or hex.
 */
using MangoScriptLib;
using MangoScriptLib.API;
using NetAnalyzer.Components.EvalRun;
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using FormatTools = NetAnalyzer.Unitls.FormatTools;
using NetAnalyzer.Unitls.UI;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VelviVel
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Fluent.RibbonWindow
    {
        /// <summary>
        /// Path of a script to open once the window has loaded; it is used only if the file exists
        /// at that point.
        /// </summary>
        public string DataPath { get; internal set; }

        public bool isSaved = true;
        /// <summary>
        /// Filled in the Loaded handler by reflecting over TraceFunctionLibrary, and shared by
        /// reference with the editor and the help window.
        /// </summary>
        public MangoScriptLib.API.MethodModel[] funList;
        /// <summary>
        /// Compiles and runs scripts; its log and input-request events are wired in the
        /// constructor.
        /// </summary>
        public TraceManager TraceManager = new TraceManager();
        /// <summary>
        /// A single log window reused for every run: it is cleared at the start of each run and
        /// closed for real only when this window closes, via IsRealClose.
        /// </summary>
        WinLogs wd = new WinLogs();
        /// <summary>
        /// Base text for the title bar; the current file path is appended after a space.
        /// </summary>
        public string RawTitle = "VelviVel";

        public MainWindow()
        {
            // Config.ConfigModel is populated before the markup is built, so the Loaded handler
            // and the toggle buttons always find a model to read.
            ReadConfig();
            InitializeComponent();
            ctrAbout.SetInfo(new BitmapImage(IconUrl.Icon), "VelviVel", "0.9.0.0");
            // Trace messages go to the log window, and script requests for input open a modal
            // dialog.
            TraceManager.EventTraceLog += TraceManager_EventTraceLog;
            TraceManager.ParamInputEvent += TraceManager_ParamInputEvent;
            lstFileList.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround);
        }

        #region 窗口事件

        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The function list must exist before the editor's keywords are initialised on the
            // next lines.
            funList = ReflectManager.GetFunctionsAll(typeof(TraceFunctionLibrary));
            txtCode.funList = this.funList;
            txtCode.IniteKeyworks();
            txtCode.Host = this;
            this.btnCfgAutoComplate.IsChecked = Config.ConfigModel.IsAutoComplate;
            this.btnDebugShowInfo.IsChecked = Config.ConfigModel.IsShowDebugInfo;
            // With no config file, these come from the defaults in ReadConfig: 1300 x 700 and
            // maximized.
            this.Width = Config.ConfigModel.TraceWindowsWidth;
            this.Height = Config.ConfigModel.TraceWindowsHeight;
            this.WindowState = Config.ConfigModel.IsTraceWindowsMax ? WindowState.Maximized : WindowState.Normal;
            InteFileList();
            SetStatus("就绪");

            // DataPath is ignored if it is empty or points to a missing file, and the editor then
            // gets a fresh template.
            if (!string.IsNullOrEmpty(DataPath) && System.IO.File.Exists(DataPath))
            {
                Open(DataPath);
            }
            else
            {
                // The template's <DATE> placeholder becomes the local time, e.g. "2000-01-31
                // 14:05:09", and <MangoScript> becomes "main".
                txtCode.txtCode.Text = Properties.Resources.MangoScript.Replace("<DATE>", (DateTime.Now.ToLocalTime()).ToString("yyyy-MM-dd HH:mm:ss")).Replace("<MangoScript>", "main");
            }
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        private void ReadConfig()
        {
            // When no config file exists, only the four listed values are set; IsAutoComplate,
            // IsShowDebugInfo and the rest keep the model type's default values.
            if (File.Exists(Config.ConfigPath))
            {
                Config.ConfigModel = Tools.ReadByXML<TraceConfigModelModel>(Config.ConfigPath);
            }
            else
            {
                Config.ConfigModel = new TraceConfigModelModel()
                {
                    TraceScale = 1,
                    TraceWindowsWidth = 1300,
                    TraceWindowsHeight = 700,
                    IsTraceWindowsMax = true
                };
            }
        }

        /// <summary>
        /// 保存配置字段
        /// </summary>
        private void SaveConfig()
        {
            // ActualWidth and ActualHeight are the rendered size, so while maximized they store
            // the maximized dimensions rather than the restored ones.
            Config.ConfigModel.IsTraceWindowsMax = this.WindowState == WindowState.Maximized ? true : false;
            Config.ConfigModel.TraceWindowsWidth = this.ActualWidth;
            Config.ConfigModel.TraceWindowsHeight = this.ActualHeight;
            Tools.WriteByXML(Config.ConfigModel, Config.ConfigPath);
        }

        #endregion

        #region 平台菜单

        /// <summary>
        /// 运行
        /// </summary>
        public void BtnRun_Click(object sender, RoutedEventArgs e)
        {
            // Output from earlier runs is removed so the log shows only this run.
            wd.Clear();
            SetStatus("正在调试");
            // A document never saved to disk is written to the editor's temp path and run from
            // there without a save dialog; a document with an existing file is saved in place
            // first, so the run uses the current editor text.
            if (!File.Exists(txtCode.CurrPath))
            {
                txtCode.SaveTemp();
                RunCode(txtCode.TmpCatchPath);
            }
            else
            {
                Save();
                RunCode(txtCode.CurrPath);
            }
            // Setting Topmost true then false raises the log window above others without leaving
            // it pinned on top.
            wd.Show();
            wd.Topmost = true;
            wd.Topmost = false;
            // This status is set even when RunCode returned early because compilation or analysis
            // produced null.
            SetStatus("执行完成");
        }

        /// <summary>
        /// 编译脚本
        /// </summary>
        /// <param name="filePath"></param>
        public void RunCode(string filePath)
        {
            // A null assembly or null result ends the method without adding anything to the log
            // window; Analyse receives an empty byte array as its input data.
            var ass = TraceManager.AssemCodeByFile(filePath);//编译脚本
            if (ass == null) { return; }
            var node = TraceManager.Analyse(new byte[] { }, ass);//执行脚本
            if (node == null) { return; }
            // The root node becomes a bordered block with a 4-unit left edge and 0.5-unit other
            // edges; its descendants are appended into the same paragraph.
            Paragraph pg = new Paragraph();
            pg.Margin = new Thickness(4);
            pg.Padding = new Thickness(10);
            pg.BorderBrush = Brushes.DimGray;
            pg.BorderThickness = new Thickness(4, 0.5, 0.5, 0.5);
            pg.Inlines.Add(node.Text + "\r\n");
            // Direct children start at an indent of one dash.
            GetNodes(node.SubNodes, pg, 1);
            wd.AppData(pg);
        }

        /// <summary>
        /// 获取追踪信息转换为Paragraph
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="pg"></param>
        /// <param name="offset"></param>
        private void GetNodes(System.Collections.Generic.List<TraceNode> nodes, Paragraph pg, int offset)
        {
            // Depth-first: each node's line is written before its children. The prefix is " ├"
            // followed by offset dashes, and each level adds 4, so depth 1 gives " ├─ text", depth
            // 2 five dashes and depth 3 nine.
            foreach (var node in nodes)
            {
                pg.Inlines.Add(" ├" + "".PadLeft(offset, '─') + " " + node.Text + "\r\n");
                if (node.SubNodes.Count > 0)
                {
                    int off = offset + 4;
                    GetNodes(node.SubNodes, pg, off);
                }
            }
        }

        /// <summary>
        /// 追踪回调事件
        /// </summary>
        void TraceManager_EventTraceLog(object sender, TraceEventArgs e)
        {
            // Each trace event is forwarded unchanged to the log window with its message, log type
            // and trace data.
            wd.WLogs(e.Message, e.TraceLogType, e.Trace);
        }

        /// <summary>
        /// Blocks the running script on a modal dialog titled with the script's prompt text.
        /// InputStr is set only when the dialog returns true; otherwise it keeps whatever value it
        /// had.
        /// </summary>
        void TraceManager_ParamInputEvent(object sender, InputEventEventArgs e)
        {
            WinScriptInput win = new WinScriptInput();
            win.Owner = this;
            win.SetTitle(e.OutputStr);
            if (win.ShowDialog().Value)
            {
                e.InputStr = win.txtRaw.Text;
            }
        }

        #endregion

        #region 脚本面板

        /// <summary>
        /// 目录
        /// </summary>
        private void BtnScriptCotent_Click(object sender, RoutedEventArgs e)
        {
            txtCode.StartContent();
        }

        /// <summary>
        /// 新建
        /// </summary>
        void CreadNew()
        {
            // Yes saves first and aborts if the save is cancelled, No discards the edits, and
            // Cancel aborts. An empty editor never prompts.
            if (!string.IsNullOrEmpty(txtCode.txtCode.Text) && !txtCode.IsSaved)
            {//询问是否保存
                NetAnalyzer.Unitls.UI.NDialogResult result = NMessageBox.Show(this, "当前代码已经发生改变，是否保存？", "VelviVel提示", NMessageButton.YesNoCancel, NMesageIcon.Question, 200);
                if (result == NetAnalyzer.Unitls.UI.NDialogResult.Cancel) { return; }
                if (result == NetAnalyzer.Unitls.UI.NDialogResult.Yes)//需要保存
                {
                    if (!Save()) { return; }
                }
            }
            // The same template as on startup replaces the text.
            txtCode.txtCode.Text = Properties.Resources.MangoScript.Replace("<DATE>", (DateTime.Now.ToLocalTime()).ToString("yyyy-MM-dd HH:mm:ss")).Replace("<MangoScript>", "main");

            // An empty path is not an existing file, so the next Save opens the Save As dialog and
            // the next run uses the temp path.
            txtCode.CurrPath = "";
            SetStatus("就绪");

            Title = RawTitle + " " + txtCode.CurrPath;
        }

        /// <summary>
        /// 打开
        /// </summary>
        void Open()
        {
            // Same unsaved-changes prompt as in CreadNew, run before the file dialog is shown.
            if (!string.IsNullOrEmpty(txtCode.txtCode.Text) && !txtCode.IsSaved)
            {//询问是否保存
                NetAnalyzer.Unitls.UI.NDialogResult result = NMessageBox.Show(this, "当前代码已经发生改变，是否保存？", "VelviVel提示", NMessageButton.YesNoCancel, NMesageIcon.Question, 200);
                if (result == NetAnalyzer.Unitls.UI.NDialogResult.Cancel) { return; }
                if (result == NetAnalyzer.Unitls.UI.NDialogResult.Yes)//需要保存
                {
                    if (!Save()) { return; }
                }
            }
            // A Windows Forms dialog limited to *.fenleren files; closing it without OK leaves the
            // editor untouched.
            System.Windows.Forms.OpenFileDialog open = new System.Windows.Forms.OpenFileDialog();
            open.Filter = "MangoScript文件|*.fenleren";
            if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Open(open.FileName);
                Title = RawTitle + " " + txtCode.CurrPath;
                SetStatus("就绪");
            }
        }

        /// <summary>
        /// 打开指定文件
        /// </summary>
        /// <param name="filepath"></param>
        void Open(string filepath)
        {
            if (!string.IsNullOrEmpty(txtCode.txtCode.Text) && !txtCode.IsSaved)
            {//询问是否保存
                NetAnalyzer.Unitls.UI.NDialogResult result = NMessageBox.Show(this, "当前代码已经发生改变，是否保存？", "VelviVel提示", NMessageButton.YesNoCancel, NMesageIcon.Question, 200);
                if (result == NetAnalyzer.Unitls.UI.NDialogResult.Cancel) { return; }
                if (result == NetAnalyzer.Unitls.UI.NDialogResult.Yes)//需要保存
                {
                    if (!Save()) { return; }
                }
            }

            // The list, FileManager and title below use txtCode.CurrPath as set by OpenCode, not
            // the filepath argument.
            txtCode.OpenCode(filepath);
            // A new path goes to the top of the list box; an existing entry keeps its position in
            // the box.
            if (!this.lstFileList.Items.Contains(txtCode.CurrPath))
            {
                lstFileList.Items.Insert(0, txtCode.CurrPath);
            }

            // Called on every open, so FileManager's order is updated even when the list box order
            // is not.
            FileManager.AddOrMoveFrist(txtCode.CurrPath);
            Title = RawTitle + " " + txtCode.CurrPath;
            SetStatus("就绪");
        }

        /// <summary>
        /// 保存
        /// </summary>
        bool Save()
        {
            // A path that is not an existing file triggers the dialog. Cancelling the dialog returns
            // false without writing anything.
            if (!File.Exists(txtCode.CurrPath))
            {
                // Used only for a document with no file yet; the chosen name becomes the editor's
                // current path before writing.
                System.Windows.Forms.SaveFileDialog save = new System.Windows.Forms.SaveFileDialog();
                save.Filter = "MangoScript文件|*.fenleren";
                if (save.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtCode.CurrPath = save.FileName;
                }
                else
                {
                    return false;
                }
            }

            // Writes the editor text to txtCode.CurrPath.
            txtCode.SaveScript();
            // Unlike Open, FileManager is updated here only when the path is new to the list box.
            if (!this.lstFileList.Items.Contains(txtCode.CurrPath))
            {
                lstFileList.Items.Insert(0, txtCode.CurrPath);
                FileManager.AddOrMoveFrist(txtCode.CurrPath);
            }
            Title = RawTitle + " " + txtCode.CurrPath;
            SetStatus("就绪");
            // True tells callers such as CreadNew, Open and the close handler that the content is
            // now on disk and they may go on.
            return true;
        }

        /// <summary>
        /// 另存为
        /// </summary>
        void SaveAs()
        {
            // The dialog is always shown, even when the document already has a file; cancelling
            // leaves CurrPath and the file unchanged.
            System.Windows.Forms.SaveFileDialog save = new System.Windows.Forms.SaveFileDialog();
            save.Filter = "MangoScript文件|*.fenleren";
            if (save.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txtCode.CurrPath = save.FileName;
            }
            else
            {//取消保存
                return;
            }

            // From here on, the document is tied to the new path, and later Save calls write
            // there.
            txtCode.SaveScript();

            if (!this.lstFileList.Items.Contains(txtCode.CurrPath))
            {
                lstFileList.Items.Insert(0, txtCode.CurrPath);
                FileManager.AddOrMoveFrist(txtCode.CurrPath);
            }
            Title = RawTitle + " " + txtCode.CurrPath;
            SetStatus("就绪");
        }

        private void BtnScriptNew_Click(object sender, RoutedEventArgs e) { CreadNew(); }
        private void BtnScriptOpen_Click(object sender, RoutedEventArgs e) { Open(); }
        private void BtnScriptSave_Click(object sender, RoutedEventArgs e) { Save(); }
        private void BtnSaveAsDoc_Click(object sender, RoutedEventArgs e) { SaveAs(); }

        /// <summary>
        /// 保存
        /// </summary>
        private void RibbonWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancel, or a Save that returns false, sets e.Cancel so the window stays open and
            // none of the shutdown steps below run.
            if (!string.IsNullOrEmpty(txtCode.txtCode.Text) && !txtCode.IsSaved)
            {
                NetAnalyzer.Unitls.UI.NDialogResult result = NMessageBox.Show(this, "是否保存当前文档？", "VelviVel提示", NMessageButton.YesNoCancel, NMesageIcon.Question, 200);

                if (result == NetAnalyzer.Unitls.UI.NDialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                else if (result == NetAnalyzer.Unitls.UI.NDialogResult.Yes)
                {
                    if (!Save())
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            // Reached only when closing goes ahead: the recent-file list is persisted, the log
            // window is closed for real, and window size and state are written to the config file.
            FileManager.SaveFileList();
            wd.IsRealClose = true;
            wd.Close();
            SaveConfig();
        }

        #endregion

        #region 辅助功能

        /// <summary>
        /// Loads the list box in FileManager's stored order; called once from the Loaded handler.
        /// </summary>
        private void InteFileList()
        {
            foreach (var item in FileManager.FileList)
            {
                lstFileList.Items.Add(item);
            }
        }

        private void LstFileList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.lstFileList.SelectedItem == null) { return; }
            // A stale entry is removed from both FileManager and the list box instead of being
            // opened.
            if (!File.Exists(this.lstFileList.SelectedItem.ToString()))
            {
                NetAnalyzer.Unitls.UI.NTips.Show(this, "文件不存在！", 3000);
                FileManager.Del(this.lstFileList.SelectedItem.ToString());
                lstFileList.Items.Remove(this.lstFileList.SelectedItem);
                return;
            }
            Open(this.lstFileList.SelectedItem.ToString());
            // Closes the backstage panel that hosts the file list after the file opens.
            this.ribBackStage.IsOpen = false;
        }

        /// <summary>
        /// Keyboard shortcuts call the click handlers with null event args, which those handlers do
        /// not read. Ctrl is tested as a bit flag, so Ctrl+Shift+S also saves. F5 has no modifier
        /// check. e.Handled is never set, so the key keeps routing afterwards.
        /// </summary>
        private void RibbonWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                BtnRun_Click(sender, null);
            }
            if (e.Key == Key.N && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                BtnScriptNew_Click(sender, null);
            }
            if (e.Key == Key.S && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                BtnScriptSave_Click(sender, null);
            }
            if (e.Key == Key.O && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                BtnScriptOpen_Click(sender, null);
            }
            if (e.Key == Key.F && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                BtnScriptFind_Click(sender, null);
            }
            if (e.Key == Key.H && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                BtnScriptReplace_Click(sender, null);
            }
        }

        /// <summary>
        /// 粘贴
        /// </summary>
        private void BtnScriptPast_Click(object sender, RoutedEventArgs e) { txtCode.txtCode.Paste(); }

        /// <summary>
        /// 复制
        /// </summary>
        private void BtnScriptCopy_Click(object sender, RoutedEventArgs e) { txtCode.txtCode.Copy(); }

        /// <summary>
        /// 剪切
        /// </summary>
        private void BtnScriptCut_Click(object sender, RoutedEventArgs e) { txtCode.txtCode.Cut(); }

        /// <summary>
        /// 全选
        /// </summary>
        private void BtnScriptSelectAll_Click(object sender, RoutedEventArgs e) { txtCode.txtCode.SelectAll(); }
        private void BtnScriptUndo_Click(object sender, RoutedEventArgs e) { txtCode.txtCode.Undo(); }
        private void BtnScriptRedo_Click(object sender, RoutedEventArgs e) { txtCode.txtCode.Redo(); }
        private void BtnScriptFind_Click(object sender, RoutedEventArgs e) { txtCode.Find(); }
        private void BtnScriptReplace_Click(object sender, RoutedEventArgs e) { txtCode.Replace(); }
        private void BtnScriptFontMax_Click(object sender, RoutedEventArgs e) { txtCode.ScaleMax(); }
        private void BtnScriptFontNormal_Click(object sender, RoutedEventArgs e) { txtCode.ScaleNormal(); }
        private void BtnScriptFontMin_Click(object sender, RoutedEventArgs e) { txtCode.ScaleMin(); }

        /// <summary>
        /// 导入到代码库
        /// </summary>
        private void BtnCodeImport_Click(object sender, RoutedEventArgs e)
        {
            // Import copies the saved file into the library folder, so an empty document is
            // refused before any prompt.
            if (string.IsNullOrEmpty(txtCode.txtCode.Text))
            {
                NTips.Show(this, "代码不能为空。", 3000);
                SetStatus("代码为空");
                return;
            }
            // The extra prompt appears only for a document with no file; a document with a file is
            // saved silently by the Save call below.
            if (!File.Exists(txtCode.CurrPath) && NMessageBox.Show(this, "导入库前，需要先保存文件，是否保存？", "VelviVel提示", NMessageButton.YesCancel, NMesageIcon.Question, 200) == NetAnalyzer.Unitls.UI.NDialogResult.Cancel)
            {
                SetStatus("已取消");
                return;
            }
            // For a document with no file, Save shows its dialog here, and cancelling it ends the
            // import.
            if (!Save())
            {
                SetStatus("已取消");
                return;
            }

            var codeName = Path.GetFileName(txtCode.CurrPath);
            // The library copy keeps only the file name, so scripts with the same name from
            // different folders overwrite each other after confirmation.
            var codeFilePath = Path.Combine(NetAnalyzer.Unitls.Config.MangoScriptDir, codeName);
            if (File.Exists(codeFilePath) && NMessageBox.Show(this, "代码库中已经存在“" + codeName + "”。是否替换？", "VelviVel提示", NMessageButton.YesCancel, NMesageIcon.Question, 200) == NetAnalyzer.Unitls.UI.NDialogResult.Cancel)
            {
                SetStatus("已取消");
                return;
            }

            // Overwrite is true because replacing an existing copy was already confirmed above.
            File.Copy(txtCode.CurrPath, codeFilePath, true);
            SetStatus("导入成功");
        }

        /// <summary>
        /// 设置状态栏
        /// </summary>
        public void SetStatus(string msg)
        {
            LabStatus.Text = msg;
        }

        #endregion

        #region 运行工具

        /// <summary>
        /// 运行CMD
        /// </summary>
        private void BtnRunCmd_Click(object sender, RoutedEventArgs e)
        {
            WinCmdEval Win = new WinCmdEval();
            Win.Show();
        }

        /// <summary>
        /// 帮助文档
        /// </summary>
        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            new WinDocument() { funList = funList }.ShowDialog();
        }

        /// <summary>
        /// 自动完成开关
        /// </summary>
        private void BtnCfgAutoComplate_Click(object sender, RoutedEventArgs e)
        {
            Config.ConfigModel.IsAutoComplate = btnCfgAutoComplate.IsChecked.Value;
        }

        /// <summary>
        /// 调试信息开关
        /// </summary>
        private void BtnDebugShowInfo_Click(object sender, RoutedEventArgs e)
        {
            Config.ConfigModel.IsShowDebugInfo = btnDebugShowInfo.IsChecked.Value;
        }

        #endregion

        #region 字符转换工具

        /// <summary>
        /// 字符编码转换
        /// </summary>
        private void BtnCvrtScale_Click(object sender, RoutedEventArgs e)
        {
            // The clicked control's Tag selects the conversion, and the selected editor text is
            // the input.
            var tag = (sender as Control).Tag.ToString();
            var raw = txtCode.txtCode.SelectedText;
            string toStr = "";

            try
            {
                // Parsing happens inside the try block, so a parse failure shows a tip and leaves
                // the selection unchanged.
                var bytes = FormatTools.StrToArry(raw);
                var sbl = new StringBuilder();
                switch (tag)
                {
                    case "bin":
                        foreach (var item in bytes)
                        {
                            // Each byte becomes eight binary digits, e.g. 5 becomes "0b00000101 ".
                            sbl.Append(string.Format($"0b{Convert.ToString(item, 2).PadLeft(8, '0')} "));
                        }
                        toStr = sbl.ToString();
                        break;
                    case "dec":
                        foreach (var item in bytes)
                        {
                            // Each byte as an unsigned decimal, space-separated, e.g. 10 and 255
                            // give "10 255 ".
                            sbl.Append(string.Format($"{item} "));
                        }
                        toStr = sbl.ToString();
                        break;
                    case "dec_s":
                        // The widest of 8, 4, 2 or 1 bytes that fits is read from the start in
                        // BitConverter's machine byte order, and extra bytes are ignored. On a
                        // little-endian machine, bytes 01 02 03 use two bytes and give 0x0201 =
                        // 513.
                        if (bytes.Length >= 8) { UInt64 btByte = BitConverter.ToUInt64(bytes, 0); toStr = btByte.ToString(); }
                        else if (bytes.Length >= 4) { UInt32 btByte = BitConverter.ToUInt32(bytes, 0); toStr = btByte.ToString(); }
                        else if (bytes.Length >= 2) { UInt16 btByte = BitConverter.ToUInt16(bytes, 0); toStr = btByte.ToString(); }
                        else if (bytes.Length == 1) { byte btByte = bytes[0]; toStr = btByte.ToString(); }
                        else { NTips.Show(this, "转换失败：无效的可用数据。", 3000); }
                        break;
                    case "desc_e":
                        // The whole array is reversed before reading, so the value comes from the
                        // last bytes in reverse order. For 01 02 03 this gives 03 02, which is
                        // 0x0203 = 515 on a little-endian machine; for lengths of exactly 2, 4 or
                        // 8 this reads the bytes as big-endian.
                        var rvs = Enumerable.Reverse(bytes).ToArray();
                        if (bytes.Length >= 8) { UInt64 btByte = BitConverter.ToUInt64(rvs, 0); toStr = btByte.ToString(); }
                        else if (bytes.Length >= 4) { UInt32 btByte = BitConverter.ToUInt32(rvs, 0); toStr = btByte.ToString(); }
                        else if (bytes.Length >= 2) { UInt16 btByte = BitConverter.ToUInt16(rvs, 0); toStr = btByte.ToString(); }
                        else if (bytes.Length == 1) { byte btByte = rvs[0]; toStr = btByte.ToString(); }
                        else { NTips.Show(this, "转换失败：无效的可用数据。", 3000); }
                        break;
                    case "hex":
                        foreach (var item in bytes)
                        {
                            // Each byte becomes two uppercase hex digits, e.g. 10 becomes "0x0A ".
                            sbl.Append(string.Format($"0x{Convert.ToString(item, 16).PadLeft(2, '0').ToUpper()} "));
                        }
                        toStr = sbl.ToString();
                        break;
                }
            }
            catch (Exception ex)
            {
                // The early return skips the assignment below, so the selected text stays as it
                // was.
                NTips.Show(this, "转换失败：" + ex.Message, 3000);
                return;
            }
            // The result replaces only the selected text in the editor.
            txtCode.txtCode.SelectedText = toStr;
        }

        #endregion
    }
}
