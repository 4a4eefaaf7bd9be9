/*
 * Hosts the main ribbon window of a script workbench: a dock layout with code editor tabs, a
 * script folder tree, a hex data view, a log and a result tree. Scripts live as files under the
 * configured script folder; the folder tree, the menus and the import, export, move, rename and
 * delete actions all change those files and then update the tree and any open tabs to match.
 * Running a script saves every open tab, has the shared TraceManager assemble the file from disk
 * and analyse the hex editor's bytes, then shows the result as a tree whose nodes select their
 * byte range in the hex view. The window layout, the open tabs, the data and the toggle states are
 * read from an XML cache on load and written back on close. TraceManager events flow back into the
 * window to write log lines, load default data and ask the user for script input.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


using System.Windows.Forms;

using ICSharpCode.AvalonEdit;
using Image = System.Windows.Controls.Image;
using ListBox = System.Windows.Controls.ListBox;
using TreeView = System.Windows.Controls.TreeView;
using ContextMenu = System.Windows.Controls.ContextMenu;
using MenuItem = System.Windows.Controls.MenuItem;
using TextBox = System.Windows.Controls.TextBox;
using MessageBox = System.Windows.MessageBox;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using DialogResult = System.Windows.Forms.DialogResult;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Application = System.Windows.Application;

using Fluent;
using MangoScriptLib;
using Xceed.Wpf.AvalonDock.Layout;
using TreeItem = FenlerenExpress.TreeItem;
using System.Windows.Documents;
using Xceed.Wpf.AvalonDock.Layout.Serialization;
using NetAnalyzer.Unitls;
using FormatTools = NetAnalyzer.Unitls.FormatTools;
using NetAnalyzer.Unitls.UI;
using NetAnalyzer.Components.EvalRun;
using System.Windows.Media.Imaging;
using MangoScriptLib.API;
using NetAnalyzer.Components.Payload;
using System.Windows.Documents.Serialization;
using NetAnalyzer.Components;
using NetAnalyzer.Components.Com;
using System.Threading;
using System.Windows.Threading;
using System.Linq.Expressions;
using System.Diagnostics;

namespace FenlerenExpress
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {


        #region 文件

        /// <summary>
        /// Optional data file given from outside; once the window has loaded, a non-empty path
        /// ending in ".tmp" or ".data" replaces the hex data restored from the cache.
        /// </summary>
        public string DataPath { internal set; get; }

        public string CurrPath = "";
        public bool isSaved = true;

        /// <summary>
        /// The single script engine for this window. The constructor subscribes its log,
        /// default-data and input events, and both running and step debugging use it.
        /// </summary>
        public TraceManager TraceManager = new TraceManager();

        /// <summary>
        /// Function descriptions gathered by reflection in LoadFunctionList. They are handed to
        /// every code editor and to the help window, so they must be loaded before any editor is
        /// created.
        /// </summary>
        public MethodModel[] funList;

        #endregion



        #region 资源缓存

        /// <summary>
        /// Cached icon that AddDir assigns to every folder node.
        /// </summary>
        BitmapImage Icon_dir_Close = new BitmapImage(IconUrl.IconDir_Close);
        BitmapImage Icon_dir_Open = new BitmapImage(IconUrl.IconDir_Open);

        #endregion

        public MainWindow()
        {
            // InitializeComponent must run first, because every control named below is created by
            // it.
            InitializeComponent();
            lstFunctionList.Background = txtLog.Background = txtFunction.Background = treeCode.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            txtFunction.Foreground = treeCode.Foreground = txtLog.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
            treeMenu.BorderBrush = meun.BorderBrush = treeMenu.Background = meun.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Background);
            treeMenu.Foreground = meun.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Foreground);

            #region 皮肤加载

            // The dock manager gets a matching dark or light Metro theme so its frames match the
            // colours set above.
            if (NetAnalyzer.Unitls.Config.Common.ThemeType == ThemeType.ThemeDark)
            {
                DockPage.Theme = new Xceed.Wpf.AvalonDock.Themes.MetroThemeDark();
            }
            else
            {
                DockPage.Theme = new Xceed.Wpf.AvalonDock.Themes.MetroTheme();
            }
            #endregion



            ctrAbout.SetInfo(new BitmapImage(IconUrl.Icon), "FenlerenExpress", "1.0.0.0");
            txtLog.Document = new PayloadFlowDocument();
            txtLog.IsDocumentEnabled = true;

            // Subscribed once for the life of the window, so every run and debug session reports
            // through the same handlers.
            TraceManager.EventTraceLog += TraceManager_EventTraceLog;
            TraceManager.SetDefaultDataEvent += TraceManager_SetDefaultDataEvent;
            TraceManager.ParamInputEvent += TraceManager_ParamInputEvent;
            this.treeRoot.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);

            // Looks up the tree's templated scroll viewer by name and makes its first Rectangle
            // transparent, so that corner does not stand out against the themed background.
            var _tv_scrollviewer_ = treeRoot.Template.FindName("_tv_scrollviewer_", treeRoot) as ScrollViewer;
            if (_tv_scrollviewer_ != null)
            {
                var rectangleCoveringTopLeftCorner = Tools.GetChildObjects<System.Windows.Shapes.Rectangle>(_tv_scrollviewer_)[0];
                rectangleCoveringTopLeftCorner.Opacity = 0;
            }
        }




        /// <summary>
        /// The load order matters: the function list comes first so funList is set before Read
        /// restores the tabs through CodePageSet, the script tree comes next, and Read must finish
        /// before Config.ConfigModel is read to set the toggle buttons.
        /// </summary>
        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadFunctionList();
            LoadMangoScript();
            Read();
            // A data file passed on start-up is loaded after Read, so it takes the place of the
            // bytes restored from the cache.
            if (!string.IsNullOrEmpty(DataPath))
            {
                var ext = Path.GetExtension(DataPath);

                if (ext == ".tmp" || ext == ".data")
                {
                    byte[] buffer = File.ReadAllBytes(DataPath);

                    hexEditor.LoadData(buffer, true);
                }
            }
            btnCfgAutoComplate.IsChecked = Config.ConfigModel.IsAutoComplate;
            // The button shows the opposite of the stored flag: checked means IsMangoScriptSafe is
            // false. TraceManager.IsSafe is kept equal to the stored flag.
            btnFenlerenSafe.IsChecked = !Config.ConfigModel.IsMangoScriptSafe;
            TraceManager.IsSafe = Config.ConfigModel.IsMangoScriptSafe;



            btnRunActiveTree.IsChecked = Config.ConfigModel.isActityTree;
            btnRunActiveData.IsChecked = Config.ConfigModel.isActityData;
            btnRunActiveLog.IsChecked = Config.ConfigModel.isActityLog;
            btnRunActiveTrace.IsChecked = Config.ConfigModel.isActityTrace;



            cbxCode_space.IsChecked = Config.ConfigModel.IsEditShowSpace;
            cbxCode_end.IsChecked = Config.ConfigModel.IsEditShowEnd;
            cbxCode_hightLine.IsChecked = Config.ConfigModel.IsEditHightRow;



        }

        //运行
        internal void btnRun_Click(object sender, RoutedEventArgs e)
        {
            // Runs the selected tab's script. Every open tab is saved first, because RunCode takes
            // a file path and the engine reads the file from disk rather than the editor text. The
            // log gets a fresh document so only this run's messages show, and each result panel
            // enabled in the config is brought forward before the run.
            if (CurrCodeEditor == null)
            {
                NTips.Show(this, "无可用的代码编辑器", 3000);
                return;
            }
            btnScriptSaveAll_Click(sender, e);

            txtLog.Document = new PayloadFlowDocument();
            txtLog.IsDocumentEnabled = true;

            if (Config.ConfigModel.isActityTree)
            {
                ActiveAnchorPanel(panelTree);
            }
            if (Config.ConfigModel.isActityData)
            {
                ActiveAnchorPanel(panelData);
            }
            if (Config.ConfigModel.isActityLog)
            {
                ActiveAnchorPanel(panelLog);
            }
            if (Config.ConfigModel.isActityTrace)
            {
                ActiveAnchorPanel(panelWatch);
            }
            RunCode(CurrCodeEditor.CurrPath);

        }
        //单步调试
        internal void btnDebug_Click(object sender, RoutedEventArgs e)
        {


            // Step debugging saves all tabs and clears the log as a run does, but it only
            // assembles the file and draws the assembled code in a separate WinCodeMap window. The
            // hex data is not analysed and the result tree is left as it is.
            if (CurrCodeEditor == null)
            {
                NTips.Show(this, "无可用的代码编辑器", 3000);
                return;
            }
            btnScriptSaveAll_Click(sender, e);

            txtLog.Document = new PayloadFlowDocument();
            txtLog.IsDocumentEnabled = true;

            ActiveAnchorPanel(panelLog);
            var assem = TraceManager.AssemCodeByFile(CurrCodeEditor.CurrPath);
            WinCodeMap win = new WinCodeMap();
            win.Show();
            win.DrawContent(assem);

        }



        //加载数据文件
        private void btnLoadData_Click(object sender, RoutedEventArgs e)
        {
            // Loads a whole file of any type into the hex editor. ReadAllBytes reads it fully into
            // memory, and the second argument passed to LoadData is the same true used at every
            // call in this window.
            OpenFileDialog open = new OpenFileDialog();
            open.Filter = "全部文件|*.*";
            if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte[] buffer = File.ReadAllBytes(open.FileName);

                hexEditor.LoadData(buffer, true);

            }
        }
        //Hex文件数据
        private void BtnLoadHexStr_Click(object sender, RoutedEventArgs e)
        {
            // Asks for hex text in a modal dialog and loads the bytes it produces; a cancelled
            // dialog leaves the current data in place.
            WinHexStrToBytes win = new WinHexStrToBytes();
            win.Owner = this;
            if (win.ShowDialog().Value)
            {
                var buffer = win.Data;
                hexEditor.LoadData(buffer, true);

            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="data">数据源</param>
        public void LoadData(byte[] data)
        {
            // Public entry point for handing bytes to the hex editor from outside the window; it
            // loads them the same way as the other data sources.
            hexEditor.LoadData(data, true);

        }

        private void TraceManager_EventTraceLog(object sender, TraceEventArgs e)
        {
            // Forwards every engine log event to W with its message, its level and the trace
            // object it refers to.
            W(e.Message, e.TraceLogType, e.Trace);
        }
        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="msg">消息</param>
        /// <param name="type">日志类型</param>
        public void W(string msg, TraceLogType type, TraceBase trace)
        {
            // Appends one log paragraph made of a 10 by 10 icon and a 12-point text run with a
            // level prefix. Errors and unsafe-operation messages are red and also show and
            // activate the log panel; warnings are orange; any other level gets the info icon and
            // the default colour. The paragraph's Tag keeps the trace object and the tab that was
            // selected at logging time, so Pg_PreviewMouseDown can jump to the source later.
            Paragraph paragraph = new Paragraph();
            paragraph.Margin = new Thickness(2);
            paragraph.Padding = new Thickness(0);
            paragraph.PreviewMouseLeftButtonDown += Pg_PreviewMouseDown;
            paragraph.Tag = new LogTag() { Trace = trace, TraceCode = CodeDocment.SelectedContent };
            BitmapImage bmp = null;
            Run r = null;
            switch (type)
            {
                case TraceLogType.Error:
                    {
                        bmp = new BitmapImage(new Uri("pack://application:,,,/FenlerenExpress;Component/Images/error.png", UriKind.Absolute));
                        r = new Run("[错误] " + msg);

                        paragraph.Foreground = System.Windows.Media.Brushes.Red;
                        panelLog.Show();
                        panelLog.IsActive = true;
                    }
                    break;
                case TraceLogType.Warning:
                    {
                        bmp = new BitmapImage(new Uri("pack://application:,,,/FenlerenExpress;Component/Images/warning.png", UriKind.Absolute));
                        r = new Run("[警告] " + msg);
                        paragraph.Foreground = System.Windows.Media.Brushes.Orange;
                    }
                    break;
                case TraceLogType.UnSafe:
                    {
                        bmp = new BitmapImage(new Uri("pack://application:,,,/FenlerenExpress;Component/Images/error.png", UriKind.Absolute));
                        r = new Run("[不安全] " + msg);
                        paragraph.Foreground = System.Windows.Media.Brushes.Red;
                        panelLog.Show();
                        panelLog.IsActive = true;
                    }
                    break;
                default:
                    {
                        bmp = new BitmapImage(new Uri("pack://application:,,,/FenlerenExpress;Component/Images/info.png", UriKind.Absolute));
                        r = new Run("[信息] " + msg);
                    }
                    break;
            }

            Image image = new Image();
            image.Width = 10;
            image.Height = 10;
            image.Source = bmp;
            InlineUIContainer inlineUIContainer = new InlineUIContainer(image);
            paragraph.Inlines.Add(inlineUIContainer);
            r.FontSize = 12;
            paragraph.Inlines.Add(r);

            txtLog.Document.Blocks.Add(paragraph);
        }
        /// <summary>
        /// A click on a log line opens the script it refers to and selects the traced text. The
        /// file path comes from the trace: a Block carries its page, and a Node reaches the page
        /// through its parent; any other trace type leaves the path empty.
        /// </summary>
        private void Pg_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Paragraph paragraph = sender as Paragraph;
            if (paragraph == null)
            {
                return;
            }
            if (paragraph.Tag is LogTag)
            {
                var item = paragraph.Tag as LogTag;
                var trace = item.Trace;
                var traceCode = item.TraceCode;
                if (trace != null || traceCode != null)
                {
                    try
                    {
                        string path = "";
                        if (trace is MangoScriptLib.Block)
                        {
                            path = (trace as MangoScriptLib.Block).Page.FilePath;
                        }
                        else if (trace is Node)
                        {
                            path = (trace as Node).Parent.Page.FilePath;
                        }

                        #region 判断打开文档是否存在

                        // If a tab already shows that file, it is selected and the traced range
                        // (ScriptIndex, ScriptLength) is selected in its editor, and nothing more
                        // is done.
                        foreach (var doc in CodeDocment.Children)
                        {
                            var view = doc.Content as CodeEditor;
                            if (view != null && view.CurrPath == path)
                            {
                                doc.IsSelected = true;
                                (doc.Content as CodeEditor).txtCode.Select(item.Trace.ScriptIndex, item.Trace.ScriptLength);
                                return;
                            }

                        }
                        #endregion
                        // Otherwise the file is opened only if it still exists on disk.
                        // NewOpenCode selects the new tab, so SelectedContent is that tab when the
                        // range is selected.
                        if (!File.Exists(path))
                        {
                            return;
                        }
                        NewOpenCode(path);
                        (CodeDocment.SelectedContent.Content as CodeEditor).txtCode.Select(item.Trace.ScriptIndex, item.Trace.ScriptLength);
                    }
                    catch (Exception ex) { }
                }
            }

        }


        #region 窗体关闭参数保存处理

        /// <summary>
        /// On close, unsaved tabs are collected and listed one per line in a single Yes/No/Cancel
        /// prompt. Yes saves all of them, No closes without saving, and Cancel stops the close
        /// before the layout is saved. The whole step is skipped when Config.IsLoadError is set, so
        /// the cache Read just deleted is not written again.
        /// </summary>
        private void RibbonWindow_Closing(object sender, CancelEventArgs e)
        {

            if (!Config.IsLoadError)
            {
                //保存提示
                var chksNoSave = "";
                List<CodeEditor> noSaveList = new List<CodeEditor>();
                foreach (var doc in CodeDocment.Children)
                {
                    var view = doc.Content as CodeEditor;
                    if (view != null && !view.IsSaved)
                    {
                        noSaveList.Add(view);
                        chksNoSave += (view.FileName + "\r\n");
                    }
                }
                if (noSaveList.Count > 0)
                {
                    var dlgRes = NMessageBoxInfo.Show(this, "保存以下脚本的更改:", chksNoSave, "FenlerenExpress提示", NMessageButton.YesNoCancel, new BitmapImage(new Uri("pack://application:,,,/FenlerenExpress;Component/Images/mgslogo2.png", UriKind.Absolute)));
                    if (dlgRes == NDialogResult.Yes)
                    {
                        foreach (var view in noSaveList)
                        {
                            view.SaveScript();
                        }
                    }
                    else if (dlgRes == NDialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }

                }

                Save();
            }

        }

        /// <summary>
        /// Restores the window state from the XML cache. A missing cache gives a new model with
        /// scale 1 and a maximized 1300 by 700 window.
        /// </summary>
        private void Read()
        {
            var traceCache = NetAnalyzer.Unitls.Config.TraceCache;
            if (File.Exists(traceCache))
            {
                Config.ConfigModel = Tools.ReadByXML<TraceConfigModelModel>(traceCache);
                // If the cached layout cannot be applied, the cache is deleted, IsLoadError is set
                // so Closing skips saving, the application shuts down and a new
                // FenlerenExpress.exe process is started, so the next start uses the defaults.
                if (!LoadUI())
                {
                    NMessageBox.Show(this, $"当前界面环境配置文件已经损坏，需要重新启动。", "NetAnalyzer提示", NMessageButton.OK, null, 200);
                    File.Delete(traceCache);
                    Config.IsLoadError = true;
                    Application.Current.Shutdown();
                    Thread.Sleep(100);
                    Process.Start("FenlerenExpress.exe");
                }

            }
            else
            {
                Config.ConfigModel = new TraceConfigModelModel();
                Config.ConfigModel.TraceScale = 1;
                Config.ConfigModel.TraceWindowsWidth = 1300;
                Config.ConfigModel.TraceWindowsHeight = 700;
                Config.ConfigModel.IsTraceWindowsMax = true;
                LoadUI();
            }

        }

        #region



        /// <summary>
        /// Applies the loaded model to the UI and reports success; any exception makes it return
        /// false. Panel lookups use Single with a ContentId, so a layout that lacks one of these
        /// panels or holds two with the same id throws and counts as a failed load.
        /// </summary>
        private bool LoadUI()
        {
            try
            {
                if (Config.ConfigModel.Data != null)
                {
                    hexEditor.LoadData(Config.ConfigModel.Data, true);
                }
                hexEditor.Datas = Config.ConfigModel.DataBuffer;


                // An empty or missing saved layout leaves the layout defined in XAML in place.
                if (Config.ConfigModel.TraceLayout != null && Config.ConfigModel.TraceLayout.Length != 0)
                {
                    var serializer = new XmlLayoutSerializer(DockPage);
                    var memoryStream = new System.IO.MemoryStream(Config.ConfigModel.TraceLayout);
                    serializer.Deserialize(memoryStream);
                }
                // The panel fields are looked up again after deserializing, because the restored
                // layout can hold different objects from the ones the fields pointed to before.
                CodeDocment = DockPage.Layout.Descendents().OfType<LayoutDocumentPane>().FirstOrDefault();
                paneFunctionList = DockPage.Layout.Descendents().OfType<LayoutAnchorable>().Single(a => a.ContentId == "paneFunctionList");
                panelRes = DockPage.Layout.Descendents().OfType<LayoutAnchorable>().Single(a => a.ContentId == "panelRes");
                panelLog = DockPage.Layout.Descendents().OfType<LayoutAnchorable>().Single(a => a.ContentId == "panelLog");
                panelTree = DockPage.Layout.Descendents().OfType<LayoutAnchorable>().Single(a => a.ContentId == "panelTree");
                panelData = DockPage.Layout.Descendents().OfType<LayoutAnchorable>().Single(a => a.ContentId == "panelData");
                panelWatch = DockPage.Layout.Descendents().OfType<LayoutAnchorable>().Single(a => a.ContentId == "panelWatch");

                //代码文档数据加载
                CodePageSet(Config.ConfigModel.CodeList, Config.ConfigModel.CodeIndex);




                Width = Config.ConfigModel.TraceWindowsWidth;
                Height = Config.ConfigModel.TraceWindowsHeight;
                if (Config.ConfigModel.IsTraceWindowsMax)
                {
                    this.WindowState = WindowState.Maximized;
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }



        }

        #endregion

        /// <summary>
        /// Writes the current state into Config.ConfigModel and serializes it to the cache file.
        /// The open tabs and the selected tab index are taken from the same Children list, so the
        /// index keeps pointing at the same entry when CodePageSet replays the list.
        /// </summary>
        private void Save()
        {

            Config.ConfigModel.CodeList = CodePageGet();
            Config.ConfigModel.CodeIndex = CodeDocment.SelectedContentIndex;
            Config.ConfigModel.Data = hexEditor.GetData();




            //布局保存
            var serializer = new XmlLayoutSerializer(DockPage);
            var memoryStream = new System.IO.MemoryStream();
            // The dock layout is serialized to memory and stored as bytes inside the model, so one
            // XML file holds both the layout and the settings.
            serializer.Serialize(memoryStream);




            Config.ConfigModel.TraceLayout = memoryStream.ToArray();
            Config.ConfigModel.DataBuffer = hexEditor.Datas;
            Config.ConfigModel.IsTraceWindowsMax = (this.WindowState == WindowState.Maximized);
            // ActualWidth and ActualHeight are the sizes at the time of closing; the maximized
            // flag is stored separately and LoadUI reapplies it after setting the size.
            Config.ConfigModel.TraceWindowsWidth = ActualWidth;
            Config.ConfigModel.TraceWindowsHeight = ActualHeight;

            Tools.WriteByXML<TraceConfigModelModel>(Config.ConfigModel, NetAnalyzer.Unitls.Config.TraceCache);
        }

        #endregion


        #region 代码页处理






        /// <summary>
        /// 打开附加的代码页
        /// </summary>
        /// <param name="codeList">代码信息</param>
        /// <param name="index">当前选中的代码页</param>
        private void CodePageSet(List<CodeModel> codeList, int index)
        {
            // Rebuilds one tab per saved CodeModel. Each tab is wired and filled the same way as
            // in NewOpenCode, but no check for duplicate paths is made and the tabs are not
            // selected one by one.
            foreach (var code in codeList)
            {
                var newCodePage = new LayoutDocument();

                newCodePage.IsActiveChanged += Doc_IsActiveChanged;
                newCodePage.Closing += Doc_Closing;
                newCodePage.IconSource = new BitmapImage(IconUrl.IconRight);
                CodeEditor codeEditor = new CodeEditor();
                codeEditor.Per = newCodePage;
                codeEditor.Host = this;

                // TraceScale is a callback the editor invokes with no arguments; SetScale passes a
                // scale change on to the other tabs.
                codeEditor.TraceScale = SetScale;
                codeEditor.funList = funList;
                codeEditor.OpenCode(code.FilePath);




                newCodePage.Title = codeEditor.FileName;
                newCodePage.ToolTip = code.FilePath;
                newCodePage.Content = codeEditor;



                CodeDocment.Children.Add(newCodePage);
            }


            // The stored index is applied only when Children.Count >= index.
            if (CodeDocment.Children.Count >= index)
            {
                CodeDocment.SelectedContentIndex = index;
            }




        }

        /// <summary>
        /// 获取打开的代码页
        /// </summary>
        /// <returns></returns>
        private List<CodeModel> CodePageGet()
        {
            // Records one CodeModel for each tab, in tab order. A tab whose content is not a
            // CodeEditor is still recorded, with IsFristPage set and no path, so the list keeps
            // the same length and order as Children.
            List<CodeModel> codeList = new List<CodeModel>();
            foreach (var doc in CodeDocment.Children)
            {


                var view = doc.Content as CodeEditor;
                if (view == null)
                {
                    codeList.Add(new CodeModel
                    {
                        IsFristPage = true
                    });
                    continue;

                }
                var model = new CodeModel
                {
                    FilePath = view.CurrPath,
                    Title = doc.Title,
                    IsFristPage = false,
                };
                codeList.Add(model);

            }
            return codeList;
        }
        #region 打开和关闭代码

        /// <summary>
        /// 代码打开显示
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public void NewOpenCode(string filePath)
        {
            // Opens a script in a new tab and selects it. If a tab already shows the path,
            // IsFileOpened selects that tab and no second tab is created. The path is compared as
            // a plain string, so two different spellings of the same file give two tabs.
            if (IsFileOpened(filePath))
            {
                return;
            }
            var newCodePage = new LayoutDocument();

            newCodePage.IsActiveChanged += Doc_IsActiveChanged;
            newCodePage.Closing += Doc_Closing;
            newCodePage.IconSource = new BitmapImage(IconUrl.IconRight);
            CodeEditor codeEditor = new CodeEditor();
            codeEditor.Per = newCodePage;
            codeEditor.Host = this;
            codeEditor.funList = funList;
            codeEditor.TraceScale = SetScale;
            codeEditor.OpenCode(filePath);




            newCodePage.Title = codeEditor.FileName;
            newCodePage.ToolTip = codeEditor.CurrPath;
            newCodePage.Content = codeEditor;


            CodeDocment.Children.Add(newCodePage);
            newCodePage.IsSelected = true;
        }

        /// <summary>
        /// 判断文件是否已经打开
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        public bool IsFileOpened(string filePath)
        {
            // Returns whether any editor tab shows exactly this path; on a match it also selects
            // that tab, which callers such as NewOpenCode rely on.
            foreach (var doc in CodeDocment.Children)
            {
                var view = doc.Content as CodeEditor;
                if (view != null)
                {
                    if (view.CurrPath == filePath)
                    {
                        doc.IsSelected = true;
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// 返回打开的文档
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        public LayoutContent FileOpenedDoc(string filePath)
        {
            // Selects and returns the tab whose editor path equals filePath, or null when none
            // matches.
            foreach (var doc in CodeDocment.Children)
            {

                if ((doc.Content as CodeEditor).CurrPath == filePath)
                {
                    doc.IsSelected = true;
                    return doc;
                }

            }
            return null;
        }
        /// <summary>
        /// 查找指定路径下的所有打开的文档
        /// </summary>
        /// <param name="Path">路径</param>
        /// <returns></returns>
        public List<LayoutContent> FindOpenedDocByPath(string Path)
        {
            // Collects every tab whose editor path contains the given text. This is a substring
            // test, so passing a folder path also finds every script open beneath that folder,
            // which is how FileOrDirDelete closes them.
            List<LayoutContent> layoutContents = new List<LayoutContent>();
            foreach (var doc in CodeDocment.Children)
            {
                if ((doc.Content as CodeEditor).CurrPath.Contains(Path))
                {
                    layoutContents.Add(doc);
                }

            }
            return layoutContents;
        }
        #endregion


        /// <summary>
        /// 同步处理
        /// </summary>
        public void SetScale()
        {
            // Called from an editor through its TraceScale callback. Every other editor tab gets
            // SetScaleMsg; the selected tab is skipped.
            foreach (var doc in CodeDocment.Children)
            {
                if (doc != CodeDocment.SelectedContent)
                {
                    var view = doc.Content as CodeEditor;
                    if (view != null)
                    {
                        view.SetScaleMsg();
                    }
                }

            }
        }

        /// <summary>
        /// 行号配置设置
        /// </summary>
        public void ConfigSet()
        {

            // Runs ConfigSet on every editor tab other than the selected one, after the editor
            // checkboxes below have stored a new setting.
            foreach (var doc in CodeDocment.Children)
            {
                if (doc != CodeDocment.SelectedContent)
                {
                    var view = doc.Content as CodeEditor;
                    if (view != null)
                    {
                        view.ConfigSet();
                    }
                }

            }

        }



        #endregion

        #region 代码编辑器功能实现


        /// <summary>
        /// Shares AddScriptCode with the context menu and Ctrl+N.
        /// </summary>
        private void btnScriptNew_Click(object sender, RoutedEventArgs e)
        {
            AddScriptCode();
        }

        private void btnScriptOpen_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Saves only the selected tab, if it is a code editor.
        /// </summary>
        private void btnScriptSave_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.SaveScript();

            }
        }
        //保存所有脚本
        private void btnScriptSaveAll_Click(object sender, RoutedEventArgs e)
        {
            // Saves every open editor tab. Run and Debug call this first so the engine reads the
            // current text from disk.
            foreach (var doc in CodeDocment.Children)
            {

                var view = doc.Content as CodeEditor;
                if (view != null)
                {
                    view.SaveScript();
                }

            }
        }

        /// <summary>
        /// The clipboard and edit commands below all act on the selected editor's text box and do
        /// nothing when no code editor tab is selected.
        /// </summary>
        private void btnScriptPast_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.txtCode.Paste();
            }
        }

        private void btnScriptCopy_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.txtCode.Copy();
            }
        }

        private void btnScriptCut_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.txtCode.Cut();
            }
        }

        private void btnScriptSelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.txtCode.SelectAll();
            }
        }

        private void btnScriptUndo_Click(object sender, RoutedEventArgs e)
        {

            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.txtCode.Undo();
            }
        }

        private void btnScriptRedo_Click(object sender, RoutedEventArgs e)
        {

            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.txtCode.Redo();
            }
        }

        private void btnScriptFind_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.Find();
            }

        }
        private void btnScriptReplace_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.Replace();
            }
        }


        /// <summary>
        /// Inserts the double-clicked function's Text in the editor, replacing any selection. The
        /// list items are anonymous objects built in LoadFunctionList, so their members are read
        /// through dynamic.
        /// </summary>
        private void lstFunctionList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                dynamic item = lstFunctionList.SelectedItem;

                CurrCodeEditor.txtCode.SelectedText = item.Text;
            }
        }

        #endregion


        #region 属性
        /// <summary>
        /// The editor in the selected tab, or null when no tab is selected or the selected tab
        /// holds other content. Most commands check this before acting.
        /// </summary>
        public CodeEditor CurrCodeEditor
        {
            get
            {
                if (CodeDocment.SelectedContent != null)
                {
                    return CodeDocment.SelectedContent.Content as CodeEditor;
                }
                return null;
            }
        }
        #endregion
        #region 窗口
        private void btnWinLog_Click(object sender, RoutedEventArgs e)
        {
            ActiveAnchorPanel(panelLog);

        }


        private void BtnWinTace_Click(object sender, RoutedEventArgs e)
        {
            ActiveAnchorPanel(panelWatch);
        }




        private void btnWinFunlist_Click(object sender, RoutedEventArgs e)
        {
            ActiveAnchorPanel(paneFunctionList);
        }

        private void btnWinCodeLib_Click(object sender, RoutedEventArgs e)
        {
            ActiveAnchorPanel(panelRes);
        }

        private void btnFTree_Click(object sender, RoutedEventArgs e)
        {
            ActiveAnchorPanel(panelTree);
        }

        private void btnFData_Click(object sender, RoutedEventArgs e)
        {
            ActiveAnchorPanel(panelData);
        }


        /// <summary>
        /// Brings a dock panel forward: a hidden panel is shown, a visible one is made active, and
        /// in either case it becomes the selected item in its pane.
        /// </summary>
        private void ActiveAnchorPanel(LayoutAnchorable anchorable)
        {
            if (anchorable.IsHidden)
            {
                anchorable.Show();
            }
            else if (anchorable.IsVisible)
            {
                anchorable.IsActive = true;
            }
            anchorable.IsSelected = true;

        }
        #endregion




        #region 本地代码脚本
        /// <summary>
        /// 添加新的脚本文件
        /// </summary>
        private void AddScriptCode()
        {


            // Creates a new script. The target folder follows the same rule used by AddNewDir and
            // ScriptImport: with no selection or a top-level script selected, the script root;
            // with a script inside a folder, that script's folder; with a folder selected, that
            // folder. The dialog gets the folder path; on OK a node is added under the matching
            // tree parent and the new file is opened.
            WinAddName win = new WinAddName();
            win.Owner = this;
            var item = treeCode.SelectedItem as TreeItem;

            if (item == null || (item.Parent == null && !item.IsDir))
            {
                win.TagDirPath = NetAnalyzer.Unitls.Config.MangoScriptDir;

                if (win.ShowDialog().Value)
                {
                    AddTreeCode(win.FileName, treeCode);
                    NewOpenCode(win.CurrFilePath);
                }
            }
            else if (item.Parent != null && !item.IsDir)
            {
                win.TagDirPath = item.Parent.Path;
                if (win.ShowDialog().Value)
                {
                    AddTreeCode(win.FileName, item.Parent);
                    NewOpenCode(win.CurrFilePath);
                }
            }
            else
            {
                win.TagDirPath = item.Path;
                if (win.ShowDialog().Value)
                {
                    AddTreeCode(win.FileName, item);
                    NewOpenCode(win.CurrFilePath);
                }
            }
        }

        /// <summary>
        /// Adds a script node under a folder node. Parent is set so the node can later reach its
        /// folder, as the new-item and delete code do through item.Parent.
        /// </summary>
        private void AddTreeCode(string name, TreeItem tree)
        {
            ImageSource imageSource = new BitmapImage(IconUrl.IconRight);


            var treeItem = new TreeItem
            {
                Text = name,
                Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground),
                Icon = imageSource,
                IsDir = false,
                Parent = tree
            };
            tree.Items.Add(treeItem);
        }
        /// <summary>
        /// Adds a script node at the top level of the tree. Parent stays null, which the rest of
        /// the window treats as a script in the script root.
        /// </summary>
        private void AddTreeCode(string name, TreeView tree)
        {
            ImageSource imageSource = new BitmapImage(IconUrl.IconRight);

            var treeItem = new TreeItem
            {

                Text = name,
                Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground),
                Icon = imageSource,
                IsDir = false,
                Parent = null
            };
            tree.Items.Add(treeItem);
        }
        /// <summary>
        /// Creates a folder using the same three-way choice of parent as AddScriptCode. The node is
        /// built first and its Path then supplies the folder to create on disk, before the node is
        /// added to the tree.
        /// </summary>
        private void AddNewDir()
        {


            WinDir win = new WinDir();
            win.Owner = this;

            var item = treeCode.SelectedItem as TreeItem;
            if (item == null || (item.Parent == null && !item.IsDir))
            {
                win.TagDirName = NetAnalyzer.Unitls.Config.MangoScriptDir;

                if (win.ShowDialog().Value)
                {
                    var tree = AddDir(win.DirName, null);
                    Directory.CreateDirectory(tree.Path);
                    treeCode.Items.Add(tree);

                }
            }
            else if (item.Parent != null && !item.IsDir)
            {
                win.TagDirName = item.Parent.Path;
                if (win.ShowDialog().Value)
                {
                    var tree = AddDir(win.DirName, item.Parent);
                    Directory.CreateDirectory(tree.Path);
                    item.Parent.Items.Add(tree);
                }
            }
            else
            {
                win.TagDirName = item.Path;
                if (win.ShowDialog().Value)
                {
                    var tree = AddDir(win.DirName, item);
                    Directory.CreateDirectory(tree.Path);
                    item.Items.Add(tree);
                }
            }    
        }

        /// <summary>
        /// Builds a closed-folder node whose text is Tools.GetLastSubDir applied to the given name.
        /// LoadMangoScript passes full directory paths here, and AddNewDir passes the name from its
        /// dialog.
        /// </summary>
        private TreeItem AddDir(string dirName, TreeItem parent)
        {
            var treeItem = new TreeItem
            {
                Text = Tools.GetLastSubDir(dirName),
                Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground),
                Icon = Icon_dir_Close,
                IsDir = true,
                Parent = parent
            };
            return treeItem;
        }
        /// <summary>
        /// Rebuilds the whole script tree from disk. Callers use it after any change made directly
        /// to the files, such as import, move or the demo copy.
        /// </summary>
        private void LoadMangoScript()
        {
            treeCode.Items.Clear();
            LoadMangoScript(NetAnalyzer.Unitls.Config.MangoScriptDir, treeCode);
        }

        /// <summary>
        /// Fills the tree's top level. Each subfolder node is added first, then filled by the
        /// TreeItem overload, and then its own files are added. After that the files lying directly
        /// in the script root are added as top-level nodes.
        /// </summary>
        private void LoadMangoScript(string dir, TreeView tree)
        {
            var dirs = Directory.GetDirectories(dir);
            foreach (var d in dirs)
            {
                var tr = AddDir(d, null);
                tree.Items.Add(tr);
                // The node just added is the last item. The recursion only adds to that node's own
                // children, so the same index still points to it for the file loop below.
                LoadMangoScript(d, tree.Items[tree.Items.Count - 1] as TreeItem);
                foreach (var file in Directory.GetFiles(d))
                {
                    AddTreeCode(Path.GetFileName(file), tree.Items[tree.Items.Count - 1] as TreeItem);

                }


            }
            foreach (var file in Directory.GetFiles(dir))
            {
                AddTreeCode(Path.GetFileName(file), tree);

            }
        }
        /// <summary>
        /// Recursive step for folders below the top level. It adds each subfolder and fills it the
        /// same way; the caller adds the files of the folder passed in, so every folder's files end
        /// up under its own node.
        /// </summary>
        private void LoadMangoScript(string dir, TreeItem tree)
        {
            var dirs = Directory.GetDirectories(dir);
            foreach (var d in dirs)
            {
                var tr = AddDir(d, tree);
                tree.Items.Add(tr);
                LoadMangoScript(d, tree.Items[tree.Items.Count - 1]);
                foreach (var file in Directory.GetFiles(d))
                {
                    AddTreeCode(Path.GetFileName(file), tree.Items[tree.Items.Count - 1]);

                }


            }
        }
        /// <summary>
        /// 文件重命名
        /// </summary>
        private void FileOrDirReName()
        {
            // Renames the selected script or folder. For a script, WinRename is given the old
            // path; on OK the node text changes and the first open tab with the old path gets the
            // new title and path.
            if (treeCode.SelectedItem != null)
            {


                TreeItem item = (TreeItem)treeCode.SelectedItem;
                if (item == null)
                {
                    NTips.Show(this, "请选择要重命名的项目,无效的操作。", 3000);
                    return;
                }
                else
                {
                    if (!item.IsDir)
                    {
                        var win = new WinRename();
                        win.oldFilePath = item.Path;
                        if (win.ShowDialog().Value)
                        {
                            //如果有打代码代码，则同步处理
                            item.Text = win.FileName;
                            foreach (var doc in CodeDocment.Children)
                            {
                                var view = doc.Content as CodeEditor;
                                if (view != null && view.CurrPath == win.oldFilePath)
                                {
                                    doc.Title = win.FileName;
                                    view.CurrPath = item.Path;
                                    doc.ToolTip = view.CurrPath;
                                    return;
                                }

                            }

                        }
                    }
                    else
                    {
                        // A folder is renamed through WinDir, pre-filled with the current name and
                        // pointed at its parent folder, or at the script root for a top-level
                        // folder.
                        var win = new WinDir();
                        win.Owner = this;
                        win.TagDirName = item.Parent == null ? NetAnalyzer.Unitls.Config.MangoScriptDir : item.Parent.Path;
                        win.txtName.Text = item.Text;
                        var oldPath = item.Path;
                        if (win.ShowDialog().Value)
                        {

                            // item.Path is read again after Text changes and used as the
                            // destination of the move, so this code relies on the node's Path
                            // following its Text.
                            item.Text = win.DirName;
                            try
                            {
                                Directory.Move(oldPath, item.Path);

                            }
                            catch (Exception ex)
                            {
                                NTips.Show(this, $"重命名文件夹失败,{ex.Message}", 3000);
                                return;
                            }



                            //有打开的文件，则同步更新路径
                            foreach (var doc in CodeDocment.Children)
                            {
                                var view = doc.Content as CodeEditor;
                                if (view != null)
                                {

                                    if (view.CurrPath.Contains(oldPath))
                                    {
                                        view.CurrPath = view.CurrPath.Replace(oldPath, item.Path);
                                        doc.ToolTip = view.CurrPath;
                                    }

                                }
                            }

                        }

                    }
                }

            }
        }

        /// <summary>
        /// 文件删除
        /// </summary>
        private void FileOrDirDelete()
        {
            // Deletes the selected script or folder after a Yes/No prompt; a folder is deleted
            // with everything inside it.
            if (treeCode.SelectedItem != null)
            {


                TreeItem item = treeCode.SelectedItem as TreeItem;
                string Msg = "";
                if (item.IsDir)
                {
                    Msg = "是否确认要删除“" + item.Text + "” 文件夹，如果确认，则会删除文件夹下所有的文件和子文件夹？";
                }
                else
                {
                    Msg = "是否确认要删除“" + item.Text + "”？";
                }

                if (NMessageBox.Show(this, Msg, "删除提示", NMessageButton.YesNo, NMesageIcon.Question, 200) == NDialogResult.Yes)
                {
                    var path = item.Path;


                    #region 判断打开文档是否存在
                    // Tabs showing the item, or anything inside it, are closed before the files
                    // are removed.
                    var opens = FindOpenedDocByPath(path);
                    if (opens != null && opens.Count > 0)
                    {
                        foreach (var doc in opens)
                        {
                            doc.Close();
                        }
                    }

                    #endregion


                    // The node is removed from the tree before the disk deletion; if the deletion
                    // fails, the error is shown and the node stays out of the tree.
                    if (item.Parent == null)
                    {
                        treeCode.Items.Remove(item);
                    }
                    else
                    {
                        item.Parent.Items.Remove(item);
                    }
                    try
                    {
                        if (item.IsDir)
                        {
                            Directory.Delete(path, true);
                        }
                        else
                        {
                            File.Delete(path);
                        }
                    }
                    catch (Exception ex)
                    {
                        NTips.Show(this, $"删除文件夹或文件异常。{ex.Message}", 3000);
                    }
                }
            }
            else
            {
                NTips.Show(this, $"请选择将要删除的代码文件。", 3000);
            }
        }



        /// <summary>
        /// Shows a tip when nothing is selected; with a selection it does nothing more.
        /// </summary>
        private void MeunCopyScripOrDir_Click(object sender, RoutedEventArgs e)
        {
            var item = treeCode.SelectedItem as TreeItem;
            if (item == null)
            {
                NTips.Show(this, $"请选择移动的项目。", 3000);
                return;
            }

        }


        /// <summary>
        /// With a selection, this only reloads the tree from disk.
        /// </summary>
        private void MeunPatseScripOrDir_Click(object sender, RoutedEventArgs e)
        {
            var item = treeCode.SelectedItem as TreeItem;
            if (item == null)
            {
                NTips.Show(this, $"请选择移动的项目。", 3000);
                return;
            }
            LoadMangoScript();
        }

        private void BtnScriptImport_Click(object sender, RoutedEventArgs e)
        {
            ScriptImport();
        }

        private void BtnScriptOutport_Click(object sender, RoutedEventArgs e)
        {
            ScriptExport();
        }
        /// <summary>
        /// 脚本导入
        /// </summary>
        private void ScriptImport()
        {
            // Copies a .fenleren file from anywhere into the script folder picked by the same
            // selection rule as AddScriptCode. An existing file of the same name is never
            // overwritten; the user is told and the import stops. After copying, the tree is
            // reloaded and the copy is opened.
            OpenFileDialog open = new OpenFileDialog();
            open.Filter = "MangScript脚本文件(*.fenleren)|*.fenleren";
            if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var fileName = Path.GetFileName(open.FileName);
                var openPath = "";
                var targetPath = "";
                var item = treeCode.SelectedItem as TreeItem;
                if (item == null || (item.Parent == null && !item.IsDir))
                {
                    openPath = NetAnalyzer.Unitls.Config.MangoScriptDir;
                }
                else if (item.Parent != null && !item.IsDir)
                {
                    openPath = item.Parent.Path;
                }
                else
                {
                    openPath = item.Path;
                }
                targetPath = openPath + "\\" + fileName;
                //如果存在，则提示是否已经存在

                if (File.Exists(targetPath))
                {
                    NMessageBox.Show(this, $"已经存在：{fileName} 脚本文件。", "FenlerenExpress", NMessageButton.OK,null,200);
                    return;
                }
                //拷贝文件
                File.Copy(open.FileName, targetPath);

                //打开文件

                LoadMangoScript();
                NewOpenCode(targetPath);
            }
        }
        /// <summary>
        /// 脚本导出
        /// </summary>
        private void ScriptExport()
        {
            // Exports the selected item: a folder is copied with Tools.DirCopy into a folder the
            // user picks, and a single script is copied to a path chosen in a save dialog that
            // starts with the script's name.
            var item = treeCode.SelectedItem as TreeItem;

            if (item.IsDir)
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                dialog.ShowNewFolderButton = true;
                dialog.Description = "选择需要导出MangScript脚本的文件夹";
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Tools.DirCopy(item.Path, dialog.SelectedPath, false);
                }
            }
            else
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "MangScript脚本文件(*.fenleren)|*.fenleren";
                dialog.FileName = item.Text;
                if(dialog.ShowDialog()==System.Windows.Forms.DialogResult.OK)
                {
                    File.Copy(item.Path, dialog.FileName);
                }
            }
        }
        /// <summary>
        /// Rebuilds the "move to" submenu each time the tree menu opens, so it always lists the
        /// folders currently on disk. The first entry, with the header "\", stands for the script
        /// root.
        /// </summary>
        private void Meun_Opened(object sender, RoutedEventArgs e)
        {
            meunMoveToDir.Items.Clear();

            var rootMenu=new MenuItem();
            rootMenu.Header = @"\";
            rootMenu.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Background);
            rootMenu.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Foreground);
            rootMenu.BorderBrush = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Background);
            rootMenu.Icon = new BitmapImage(IconUrl.IconDir_Open);
            rootMenu.Click += TmpItem_Click;
            meunMoveToDir.Items.Add(rootMenu);

            MenuAddDir(NetAnalyzer.Unitls.Config.MangoScriptDir);



        }

        /// <summary>
        /// Adds one entry per folder below dirPath. The recursion runs before this level's entries
        /// are added, so deeper folders appear above their parents: for a root holding A, which
        /// holds B, the order is B's entry, then A's. Each header is the folder path with the
        /// script root text removed.
        /// </summary>
        private void MenuAddDir(string dirPath)
        {
            var dirArray = Directory.GetDirectories(dirPath);
            foreach (var dir in dirArray)
            {
                MenuAddDir(dir);
            }
            foreach (var dir in dirArray)
            {
                MenuItem tmpItem = new MenuItem();
                tmpItem.Header = dir.Replace(NetAnalyzer.Unitls.Config.MangoScriptDir, "");
                tmpItem.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Background);
                tmpItem.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Foreground);
                tmpItem.BorderBrush = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Background);
                tmpItem.Icon = new BitmapImage(IconUrl.IconDir_Open);
                tmpItem.Click += TmpItem_Click;
                meunMoveToDir.Items.Add(tmpItem);
            }
        }

        /// <summary>
        /// Moves the selected item to the chosen folder. The full target path is rebuilt by putting
        /// the script root in front of the menu header. A script keeps its file name inside that
        /// folder, while a folder is moved so that its own path becomes the target path.
        /// </summary>
        private void TmpItem_Click(object sender, RoutedEventArgs e)
        {
            var item = treeCode.SelectedItem as TreeItem;
            if (item == null)
            {
                NTips.Show(this, $"请选择移动的项目。", 3000);
                return;
            }
            var tmp = sender as MenuItem;
            var p = NetAnalyzer.Unitls.Config.MangoScriptDir + tmp.Header;

            try
            {
                if (item.IsDir)
                {
                    Directory.Move(item.Path, p);
                }
                else
                {
                    File.Move(item.Path, p + "\\" + item.Text);
                }

            }
            catch (Exception ex)
            {
                NTips.Show(this, ex.Message, 3000);
            }
            // The tree is reloaded from disk even when the move failed, so it always shows the
            // real files.
            LoadMangoScript();
        }
        /// <summary>
        /// Double-clicking a script node opens it, or selects its tab if it is already open; folder
        /// nodes are ignored.
        /// </summary>
        private void treeCode_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (treeCode.SelectedItem != null)
            {
                var item = treeCode.SelectedItem as TreeItem;
                if (item != null && !item.IsDir)
                {
                    NewOpenCode(item.Path);
                }
            }
        }

        private void meunScriptOpen_Click(object sender, RoutedEventArgs e)
        {
            if (treeCode.SelectedItem != null)
            {
                var item = treeCode.SelectedItem as TreeItem;
                if (item != null && !item.IsDir)
                {
                    NewOpenCode(item.Path);
                }
            }
        }

        /// <summary>
        /// NewOpenCode selects the script's tab, so the run or debug that follows acts on this
        /// script through CurrCodeEditor.
        /// </summary>
        private void meunScriptRun_Click(object sender, RoutedEventArgs e)
        {
            if (treeCode.SelectedItem != null)
            {
                var item = treeCode.SelectedItem as TreeItem;
                if (item != null && !item.IsDir)
                {
                    NewOpenCode(item.Path);
                    btnRun_Click(null, null);
                }
            }
        }

        private void meunScriptDebug_Click(object sender, RoutedEventArgs e)
        {
            if (treeCode.SelectedItem != null)
            {
                var item = treeCode.SelectedItem as TreeItem;
                if (item != null && !item.IsDir)
                {
                    NewOpenCode(item.Path);
                    btnDebug_Click(null, null);
                }
            }
        }

        private void meunScriptRename_Click(object sender, RoutedEventArgs e)
        {
            FileOrDirReName();
        }

        private void meunScriptDelete_Click(object sender, RoutedEventArgs e)
        {
            FileOrDirDelete();
        }

        private void meunScriptProperty_Click(object sender, RoutedEventArgs e)
        {

        }



        private void MeunAddNewDir_Click(object sender, RoutedEventArgs e)
        {
            AddNewDir();
        }

        private void MeunAddNewScript_Click(object sender, RoutedEventArgs e)
        {
            AddScriptCode();
        }
        #endregion


        private void btnBingPort_Click(object sender, RoutedEventArgs e)
        {
            Window win = new WinPortEditor();
            win.Owner = this;
            win.ShowDialog();

        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            WinDocument win = new WinDocument();
            win.funList = funList;
            win.ShowDialog();
        }



        #region


        /// <summary>
        /// Window-wide shortcuts, handled in the preview phase before the focused control: F5 runs,
        /// F6 debugs, and Ctrl with N, S, O, F or H creates, saves, loads data, finds or replaces.
        /// The Control test only requires Control to be among the held modifiers. Handled is never
        /// set, so the key still reaches the focused control.
        /// </summary>
        private void RibbonWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                btnRun_Click(sender, e);
                return;
            }
            else if (e.Key == Key.F6)
            {
                btnDebug_Click(sender, e);
                return;
            }


            if (e.Key == Key.N && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                AddScriptCode();
                return;
            }

            if (e.Key == Key.S && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                btnScriptSave_Click(sender, e);
                return;
            }
            //加载数据
            if (e.Key == Key.O && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                btnLoadData_Click(sender, e);
                return;
            }
            //编辑器相关快捷方式
            if (e.Key == Key.F && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                btnScriptFind_Click(sender, e);
                return;
            }
            if (e.Key == Key.H && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                btnScriptReplace_Click(sender, e);
                return;
            }
        }

#endregion

        #region 设置代码编辑器大小

        /// <summary>
        /// The three zoom buttons act only on the selected editor.
        /// </summary>
        private void btnScriptFontMax_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.ScaleMax();
            }
        }

        private void btnScriptFontNormal_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.ScaleNormal();
            }
        }

        private void btnScriptFontMin_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.ScaleMin();
            }
        }
        #endregion

        private void BtnScriptCotent_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.StartContent();
            }
        }


        #region
        /// <summary>
        /// Keeps code folding only in the selected tab: folding is removed from every editor, then
        /// inserted again into the selected one.
        /// </summary>
        private void Doc_IsActiveChanged(object sender, EventArgs e)
        {

            //取消关闭文档的折叠
            foreach (var doc in CodeDocment.Children)
            {
                var view = doc.Content as CodeEditor;
                if (view != null)
                {
                    view.DeleteFolding();
                }

            }
            if (CodeDocment.SelectedContent != null)
            {
                var view = CodeDocment.SelectedContent.Content as CodeEditor;
                if (view != null)
                {
                    view.InsertFolding();

                }
            }

        }
        /// <summary>
        /// Asks before closing a tab with unsaved changes. Yes saves and closes, No closes without
        /// saving, and any other answer, including dismissing the prompt, cancels the close.
        /// </summary>
        private void Doc_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var doc = sender as LayoutDocument;
            if (sender != null)
            {
                var view = doc.Content as CodeEditor;
                if (view != null)
                {
                    if (!view.IsSaved)
                    {
                        //代码需要进行检查

                        var dlgRes = NMessageBox.Show(this, "当前代码没有保存，保存请点击“是”,不想保存请点击“否”,取消关闭请点击“取消”或关闭弹窗。", "提示", NMessageButton.YesNoCancel, NMesageIcon.Question, 200);
                        if (dlgRes == NDialogResult.Yes)
                        {
                            view.SaveScript();
                        }
                        else if (dlgRes == NDialogResult.No)
                        {
                            //确认关闭
                        }
                        else
                        {
                            //取消关闭
                            e.Cancel = true;
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// A script can supply default data through the engine; it replaces the current hex editor
        /// contents.
        /// </summary>
        private void TraceManager_SetDefaultDataEvent(object sender, SetDefaultData e)
        {
            hexEditor.LoadData(e.DefaultData, true);
        }
        /// <summary>
        /// Answers a script's request for input with a modal dialog titled with the engine's
        /// prompt. InputStr is set only when the dialog returns OK; otherwise it keeps whatever the
        /// event arguments already held.
        /// </summary>
        private void TraceManager_ParamInputEvent(object sender, InputEventEventArgs e)
        {

            WinScriptInput win = new WinScriptInput();
            win.Owner = this;
            win.SetTitle(e.OutputStr);
            if (win.ShowDialog().Value)
            {
                e.InputStr = win.txtRaw.Text;
            }
        }
        #region


        /// <summary>
        /// 运行
        /// </summary>
        /// <param name="filePath"></param>
        public void RunCode(string filePath)
        {
            // Runs one script file against the hex editor's current bytes. The old result tree is
            // cleared first, so a run that fails to assemble or analyse leaves the tree empty. On
            // success the watch panel gets the result root and a fully expanded tree is built
            // beneath a root item.
            treeRoot.Items.Clear();

            var assem = TraceManager.AssemCodeByFile(filePath);
            if (assem == null)
            {
                return;
            }
            var root = TraceManager.Analyse(hexEditor.GetData(), assem);
            if (root == null)
            {
                return;
            }


            #region 监控参数

            watchEditer.LoadWatch(root);

            #endregion


            TreeViewItem item = new TreeViewItem();
            item.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
            item.IsExpanded = true;
            item.Header = root.Text;
            // Each tree item keeps its source object in Tag, which treeRoot_SelectedItemChanged
            // reads to find the byte range.
            item.Tag = root;
            GetNodes(root.SubNodes, item);
            treeRoot.Items.Add(item);
        }

        /// <summary>
        /// Adds a fully expanded item for each node, recursing into subnodes before the item is
        /// attached to its parent. Only items made here use the monospaced Consolas font; the root
        /// item keeps the default font.
        /// </summary>
        private void GetNodes(List<TraceNode> nodes, TreeViewItem treeHost)
        {
            foreach (var node in nodes)
            {
                TreeViewItem item = new TreeViewItem();
                item.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
                item.IsExpanded = true;
                item.Header = node.Text;
                item.Tag = node;
                item.FontFamily = new FontFamily("consolas");
                if (node.SubNodes.Count > 0)
                {
                    GetNodes(node.SubNodes, item);
                }
                treeHost.Items.Add(item);
            }
        }
        #endregion


        /// <summary>
        /// Selecting a result item whose Tag is a TraceNode selects that node's Offset and Length
        /// in the hex editor, linking each parsed field to its bytes.
        /// </summary>
        private void treeRoot_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue == null)
            {
                return;
            }
            TreeViewItem item = e.NewValue as TreeViewItem;
            if (item != null)
            {
                var trace = item.Tag as TraceNode;
                if (trace != null)
                {
                    hexEditor.SelectData(trace.Offset, trace.Length);
                }

            }
        }

        #region 右键事件
        /// <summary>
        /// Copies the selected result item's header text to the clipboard.
        /// </summary>
        private void TreeItemCopy_Click(object sender, RoutedEventArgs e)
        {
            if (treeRoot.SelectedItem == null)
            {
                return;
            }
            TreeViewItem item = treeRoot.SelectedItem as TreeViewItem;
            if (item != null)
            {
                System.Windows.Forms.Clipboard.SetText(item.Header.ToString());
            }

        }
        #endregion





        private void BtnRunCmd_Click(object sender, RoutedEventArgs e)
        {
            WinCmdEval win = new WinCmdEval();
            win.Show();

        }

        /// <summary>
        /// Rewrites the editor selection in the base named by the button's Tag.
        /// FormatTools.StrToArry turns the selected text into bytes; if it or any step throws, a
        /// tip is shown and the selection is left unchanged.
        /// </summary>
        private void BtnCvrtScale_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor == null)
            {
                return;
            }
            var tag = (sender as FrameworkElement).Tag.ToString();
            var str = CurrCodeEditor.txtCode.SelectedText;

            string resultStr = "";
            try
            {
                byte[] data = FormatTools.StrToArry(str);

                StringBuilder builder = new StringBuilder();
                switch (tag)
                {
                    case "bin":
                        {
                            foreach (byte item in data)
                            {

                                // One binary token per byte, padded to 8 digits and followed by a
                                // space; byte 5 becomes "0b00000101 ".
                                builder.Append($"0b{Convert.ToString(item, 2).PadLeft(8, '0')} ");
                            }
                            resultStr = builder.ToString();
                        }
                        break;
                    case "dec":
                        {
                            foreach (byte item in data)
                            {
                                builder.Append($"{item} ");
                            }
                            resultStr = builder.ToString();
                        }
                        break;
                    case "dec_s":
                        {
                            // Reads the first 8, 4, 2 or 1 bytes as one unsigned integer in
                            // BitConverter's (machine) byte order. Any bytes after that width are
                            // ignored; ten bytes use only the first eight.
                            if (data.Length >= 8)
                            {
                                resultStr = BitConverter.ToUInt64(data, 0).ToString();
                            }
                            else if (data.Length >= 4)
                            {
                                resultStr = BitConverter.ToUInt32(data, 0).ToString();
                            }
                            else if (data.Length >= 2)
                            {
                                resultStr = BitConverter.ToUInt16(data, 0).ToString();
                            }
                            else if (data.Length == 1)
                            {
                                resultStr = data[0].ToString();
                            }
                            else
                            {
                                NTips.Show(this, "转换失败：无效的可用数据。", 3000);
                            }
                        }
                        break;
                    case "desc_e":
                        {
                            // The whole array is reversed before reading, so the opposite byte
                            // order is used. With bytes 01 02 on a little-endian machine, "dec_s"
                            // yields 513 and this case yields 258. When there are more than 8
                            // bytes, reversing first means the last 8 bytes are read.
                            var reData = Enumerable.Reverse(data).ToArray();
                            if (data.Length >= 8)
                            {
                                resultStr = BitConverter.ToUInt64(reData, 0).ToString();
                            }
                            else if (data.Length >= 4)
                            {
                                resultStr = BitConverter.ToUInt32(reData, 0).ToString();
                            }
                            else if (data.Length >= 2)
                            {
                                resultStr = BitConverter.ToUInt16(reData, 0).ToString();
                            }
                            else if (data.Length == 1)
                            {
                                resultStr = reData[0].ToString();
                            }
                            else
                            {
                                NTips.Show(this, "转换失败：无效的可用数据。", 3000);
                            }
                        }
                        break;
                    case "hex":
                        {
                            foreach (byte item in data)
                            {
                                // Two upper-case hex digits per byte with a 0x prefix and a
                                // trailing space; byte 10 becomes "0x0A ".
                                builder.Append($"0x{Convert.ToString(item, 16).PadLeft(2, '0').ToUpper()} ");
                            }
                            resultStr = builder.ToString();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                NTips.Show(this, $"转换失败：{ex.Message}", 3000);
                return;
            }
            CurrCodeEditor.txtCode.SelectedText = resultStr;
        }

        /// <summary>
        /// The toggle handlers below only update Config.ConfigModel; the values are written to disk
        /// by Save when the window closes.
        /// </summary>
        private void BtnCfgAutoComplate_Click(object sender, RoutedEventArgs e)
        {
            Config.ConfigModel.IsAutoComplate = btnCfgAutoComplate.IsChecked.Value;
        }

        /// <summary>
        /// Checked turns the safe flag off. The stored setting and the running engine are updated
        /// together, so the change applies to the next run.
        /// </summary>
        private void BtnFenlerenSafe_Click(object sender, RoutedEventArgs e)
        {
            Config.ConfigModel.IsMangoScriptSafe = TraceManager.IsSafe = !btnFenlerenSafe.IsChecked.Value;
        }

        /// <summary>
        /// These four flags decide which result panels btnRun_Click brings forward before it runs.
        /// </summary>
        private void BtnRunActiveTree_Click(object sender, RoutedEventArgs e)
        {
            Config.ConfigModel.isActityTree = btnRunActiveTree.IsChecked.Value;
        }

        private void BtnRunActiveData_Click(object sender, RoutedEventArgs e)
        {
            Config.ConfigModel.isActityData = btnRunActiveData.IsChecked.Value;
        }

        private void BtnRunActiveLog_Click(object sender, RoutedEventArgs e)
        {
            Config.ConfigModel.isActityLog = btnRunActiveLog.IsChecked.Value;
        }

        private void BtnRunActiveTrace_Click(object sender, RoutedEventArgs e)
        {
            Config.ConfigModel.isActityTrace = btnRunActiveTrace.IsChecked.Value;
        }




        #region 行号设置


        //空格
        private void CbxCode_space_Click(object sender, RoutedEventArgs e)
        {
            // Each editor display option is stored and then pushed to the editor tabs through
            // ConfigSet.
            Config.ConfigModel.IsEditShowSpace = cbxCode_space.IsChecked.Value;

            ConfigSet();
        }
        //换行
        private void CbxCode_end_Click(object sender, RoutedEventArgs e)
        {
            Config.ConfigModel.IsEditShowEnd = cbxCode_end.IsChecked.Value;
            ConfigSet();
        }
        //行高亮
        private void CbxCode_hightLine_Click(object sender, RoutedEventArgs e)
        {
            Config.ConfigModel.IsEditHightRow = cbxCode_hightLine.IsChecked.Value;
            ConfigSet();
        }
        #endregion

        //脚本demo
        private void BtnDome_Click(object sender, RoutedEventArgs e)
        {
            // Copies the bundled demo scripts into a subfolder of the script root, with the final
            // argument set to true, and reloads the tree so they appear.
            Tools.DirCopy(NetAnalyzer.Unitls.Config.ScriptDemoDir, System.IO.Path.Combine(NetAnalyzer.Unitls.Config.MangoScriptDir,"脚本示例"), true);
            LoadMangoScript();
        }


        /// <summary>
        /// Unfiltered list of the anonymous function items; InitelstFunctionList shows either all
        /// of them or a filtered subset.
        /// </summary>
        public List<object> FunctionList = new List<object>();

        /// <summary>
        /// Reflects the functions of TraceFunctionLibrary into funList and wraps each one in an
        /// anonymous item holding the display Text, a shared icon, the function itself as M, and a
        /// themed brush. These items are read back later through dynamic.
        /// </summary>
        void LoadFunctionList()
        {
            funList = ReflectManager.GetFunctionsAll(typeof(TraceFunctionLibrary));
            ImageSource imageSource = new BitmapImage(new Uri("pack://application:,,,/FenlerenExpress;Component/Images/funct.png", UriKind.Absolute));
            foreach (var f in funList)
            {
                var s = new
                {
                    Text = f.Name,
                    Icon = imageSource,
                    M=f,
                    Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground)
                };
                FunctionList.Add(s);
            }
            InitelstFunctionList();

        }

        /// <summary>
        /// Refills the function list. An empty filter shows every item; otherwise only items whose
        /// Text contains the filter, with a case-sensitive ordinal match, are shown. The first item
        /// is selected so the description box and keyboard navigation start from it.
        /// </summary>
        void InitelstFunctionList(string str="")
        {
            List<object> listDate = new List<object>();
            if(string.IsNullOrEmpty(str))
            {
                listDate = FunctionList;
            }
            else
            {
                listDate = FunctionList.Where(s => ((dynamic)s).Text.Contains(str)).ToList();
            }

            lstFunctionList.Items.Clear();
            foreach (var item in listDate)
            {
                lstFunctionList.Items.Add(item);
            }
            if(lstFunctionList.Items.Count>0)
            {
                lstFunctionList.SelectedIndex = 0;
            }


        }

        private void btnFunctionQuery_Click(object sender, RoutedEventArgs e)
        {
            InitelstFunctionList(txtFunction.Text);
        }

        /// <summary>
        /// Up or Down in the search box moves focus into the list so the arrows browse the results.
        /// </summary>
        private void txtFunction_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                lstFunctionList.Focus();
            }
        }

        /// <summary>
        /// The list is filtered again on every key release, so it follows the text as it is typed.
        /// </summary>
        private void txtFunction_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            InitelstFunctionList(txtFunction.Text);
        }

        /// <summary>
        /// Up on the first item sends focus back to the search box, the reverse of the Down move
        /// from the box.
        /// </summary>
        private void lstFunctionList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (lstFunctionList.SelectedIndex == 0 && e.Key==Key.Up)
            {
                txtFunction.Focus();
            }
        }

        /// <summary>
        /// Shows the selected function's description, taken from ToString of the function object
        /// stored as M.
        /// </summary>
        private void lstFunctionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(lstFunctionList.SelectedItem!=null)
            {
                txtFuncationDesp.Text = ((dynamic)lstFunctionList.SelectedItem).M.ToString();
            }
        }
    }
}
