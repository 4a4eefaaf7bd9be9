/*
 * Hosts the script editor for a data trace tool: on load it lists the functions found on
 * TraceFunctionLibrary and the files in Config.MangoScriptDir, then restores the dock layout, open
 * script tabs, window size and last input bytes from the XML cache at Config.TraceCache, which
 * Window_Closing writes back. Each script lives in a CodeEditor tab inside documentPane, and menu,
 * shortcut and home page commands reach the selected one through CurrCodeEditor. Running compiles
 * the tab's text or selection with the shared TraceManager, analyses the hex editor's bytes into a
 * TraceNode tree, and selecting a node highlights its bytes. TraceManager log events become
 * clickable lines in txtLog that jump back to the script. documentPane and the panel fields are
 * assigned in LoadConfigModel, so most handlers rely on it having run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NetAnalyzer.Unitls;
using NetAnalyzer.Components;
using NetAnalyzer.Components.Com;
using MangoScriptLib.API;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock.Themes;
using NetAnalyzer.Unitls.UI;
using MangoScriptLib;
using NetAnalyzer.Components.Payload;
using Xceed.Wpf.AvalonDock.Layout.Serialization;

namespace NetAnalyzer.DataTrace
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {

        /// <summary>
        /// Pack URI of an icon in the DataTrace assembly, shared by script tabs, the home page tab
        /// and script tree items; each use wraps it in a new BitmapImage.
        /// </summary>
        public Uri IconRight = new Uri("pack://application:,,,/DataTrace;component/icons/mark_16px.png", UriKind.Absolute);

        public string CurrPath = ""; // 当前脚本文件

        public bool isSaved = true; // 当前是否已经保存

        /// <summary>
        /// Reflected function descriptions, filled by loadFunctionList and then handed to every
        /// CodeEditor and to the help window; it stays null until Window_Loaded has run.
        /// </summary>
        public MethodModel[] funList = null;

        /// <summary>
        /// One TraceManager serves every run and debug; its log event is subscribed once in the
        /// constructor, so all compile and analysis messages land in the same log view.
        /// </summary>
        public TraceManager TraceManager = new TraceManager();

        /// <summary>
        /// Static window configuration: read from Config.TraceCache or built with defaults in
        /// LoadConfig, refreshed from the live window in SaveConfigModel, then written back to the
        /// same file.
        /// </summary>
        public static TraceConfigModelModel ConfigModel { get; set; } // 主窗口配置

        /// <summary>
        /// Set when the cached configuration cannot be restored; Window_Closing then skips
        /// SaveConfigModel, so the cache deleted in LoadConfig is not rewritten from a
        /// half-restored window and the restarted process falls back to defaults.
        /// </summary>
        public static bool IsLoadError { get; set; } // 是否加载配置时出错

        public MainWindow()
        {
            // Theme colours are applied here from Config.Theme; the saved layout and tabs are not
            // loaded until Window_Loaded, after the controls exist.
            InitializeComponent();
            lstFunctionList.Background = txtLog.Background = treeCode.Background = new SolidColorBrush(Config.Theme.General_Background);
            txtLog.Foreground = treeCode.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            meun.Background = new SolidColorBrush(Config.Theme.Menu_Background);
            meun.BorderBrush = new SolidColorBrush(Config.Theme.Menu_Background);
            meun.Foreground = new SolidColorBrush(Config.Theme.Menu_Foreground);
            // The AvalonDock theme follows Config.Common.ThemeType: the dark Metro theme for the
            // dark setting, the light Metro theme for anything else.
            if (Config.Common.ThemeType == ThemeType.深色)
                DockPage.Theme = new MetroThemeDark();
            else
                DockPage.Theme = new MetroTheme();
            ctrAbout.SetInfo(new BitmapImage(IconUrl.Icon), "TraceData", "超数据流量分析系统");
            // The log gets a fresh PayloadFlowDocument; IsDocumentEnabled lets the icon images and
            // the clickable paragraphs added by W react to the mouse inside the RichTextBox.
            txtLog.Document = new PayloadFlowDocument();
            txtLog.IsDocumentEnabled = true;

            // Every TraceEventArgs raised by the shared TraceManager is turned into a log
            // paragraph by W.
            TraceManager.EventTraceLog += TraceManager_EventTraceLog;
            treeRoot.Background = new SolidColorBrush(Config.Theme.General_Background);
        }

        /// <summary>
        /// 初始化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            #region 开始初始化加载数据

            // Order matters: funList must be filled before LoadConfig, because restoring tabs in
            // ShowScripts passes funList to each CodeEditor; reversing the calls would give
            // restored editors a null function list.
            loadFunctionList(); //加载函数名字列表

            loadScriptList(); //加载脚本文件目录

            LoadConfig(); //加载窗口配置
            #endregion
        }

        #region 初始化窗口各项UI
        #region 加载函数名字
        /// <summary>
        /// 加载函数列表名称
        /// </summary>
        private void loadFunctionList()
        {
            // Each reflected method becomes one list entry showing only its name.
            funList = ReflectManager.GetFunctionsAll(typeof(TraceFunctionLibrary));
            ImageSource icon = new BitmapImage(new Uri("pack://application:,,,/DataTrace;component/resources/mark_16px.png", UriKind.Absolute));
            foreach (var fun in funList)
            {
                // Entries are anonymous objects with Text, Icon and Foreground;
                // lstFunctionList_MouseDoubleClick reads Text back through dynamic, so renaming
                // that property breaks quick insert at run time rather than at compile time.
                var item = new
                {
                    Text = fun.Name,
                    Icon = icon,
                    Foreground = new SolidColorBrush(Config.Theme.General_Foreground)
                };
                lstFunctionList.Items.Add(item);
            }
        }
        #endregion

        #region 加载脚本列表
        /// <summary>
        /// 加载自动保存的脚本列表
        /// </summary>
        private void loadScriptList()
        {
            // Only top-level files of any extension are listed; the tree keeps just the file name,
            // and the open, run, debug and delete handlers rebuild the full path by joining
            // MangoScriptDir, a backslash and that name.
            string[] filepaths = Directory.GetFiles(Config.MangoScriptDir);

            foreach (var path in filepaths)
            {
                string filename = Path.GetFileName(path); // 获取文件名
                AddTreeItem(filename);
            }
        }
        #endregion

        #endregion


        #region 窗口初始化完成后加载数据

        #region 加载窗口配置
        /// <summary>
        /// 读取窗口配置，没有配置时使用默认配置
        /// </summary>
        private void LoadConfig()
        {
            // With a cache file the saved state is restored; without one, default values are used.
            if (File.Exists(Config.TraceCache))
            {
                ConfigModel = Tools.ReadByXML<TraceConfigModelModel>(Config.TraceCache);
                // If any step of restoring fails, the cache is deleted and the application
                // restarts, so a damaged cache is never loaded twice.
                if (!LoadConfigModel())
                {
                    NMessageBox.Show(this, "窗口配置加载失败，将重置配置并重新启动程序。", "错误", NMessageButton.OK, null);
                    File.Delete(Config.TraceCache);
                    IsLoadError = true;
                    // Shutdown closes the windows, whose Closing handler now skips saving because
                    // IsLoadError is set; after a short pause a new DataTrace.exe process starts,
                    // finds no cache and takes the default branch.
                    Application.Current.Shutdown();
                    Thread.Sleep(100);
                    Process.Start("DataTrace.exe");
                    return;
                }
            }
            else
            {
                // Defaults for a first start: scale 1, a 1300 by 700 window, opened maximized.
                ConfigModel = new TraceConfigModelModel();
                ConfigModel.TraceScale = 1;
                ConfigModel.TraceWindowsWidth = 1300;
                ConfigModel.TraceWindowsHeight = 700;
                ConfigModel.IsTraceWindowsMax = true;
                // The result is not checked here, so a failure while applying defaults does not
                // trigger the delete-and-restart path.
                LoadConfigModel();
            }
        }
        #endregion

        #region 加载窗口布局
        /// <summary>
        /// 加载最初的窗口布局
        /// </summary>
        /// <returns></returns>
        private bool LoadConfigModel()
        {
            // Any exception in the steps below is caught and reported as false, which makes
            // LoadConfig reset the cache and restart.
            try
            {
                if (ConfigModel.Data != null)
                {
                    // Restores the input bytes that SaveConfigModel stored from the hex editor at
                    // the last close.
                    hexEditor.hexCore.LoadData(ConfigModel.Data); // 加载最后一次的输入数据
                }

                // The layout bytes are the XML that SaveConfigModel got from
                // XmlLayoutSerializer.Serialize; feeding them back rebuilds the saved dock
                // arrangement in DockPage.
                if (ConfigModel.TraceLayout != null && ConfigModel.TraceLayout.Length > 0)
                {
                    XmlLayoutSerializer layout = new XmlLayoutSerializer(DockPage); // 界面布局配置文件对象
                    MemoryStream stream = new MemoryStream(ConfigModel.TraceLayout);
                    layout.Deserialize(stream); // 设置最后一次的窗口布局
                }

                // The pane and the panels are looked up only after the layout is restored, so the
                // fields refer to the elements of the layout actually shown.
                documentPane = DockPage.Layout.Descendents().OfType<LayoutDocumentPane>().FirstOrDefault();//代码窗体
                // Single throws when no anchorable, or more than one, has the given ContentId; the
                // catch below turns that into a failed load and a reset.
                paneFunctionList = DockPage.Layout.Descendents().OfType<LayoutAnchorable>().Single(a => a.ContentId == "funcList");//函数列表
                panelRes = DockPage.Layout.Descendents().OfType<LayoutAnchorable>().Single(a => a.ContentId == "res");//资源管理器
                panelLog = DockPage.Layout.Descendents().OfType<LayoutAnchorable>().Single(a => a.ContentId == "log");//日志
                panelTree = DockPage.Layout.Descendents().OfType<LayoutAnchorable>().Single(a => a.ContentId == "tree");
                panelData = DockPage.Layout.Descendents().OfType<LayoutAnchorable>().Single(a => a.ContentId == "hexData");
                panelWatch = DockPage.Layout.Descendents().OfType<LayoutAnchorable>().Single(a => a.ContentId == "watch");

                // 设置界面上次打开的信息
                ShowScripts(ConfigModel.CodeList, ConfigModel.CodeIndex);

                // The saved size is applied first and maximizing afterwards, so the stored size is
                // kept for when the user restores the window.
                this.Width = ConfigModel.TraceWindowsWidth; // 恢复上次窗体大小
                this.Height = ConfigModel.TraceWindowsHeight;
                if (ConfigModel.IsTraceWindowsMax)
                {
                    this.WindowState = WindowState.Maximized;
                }
                return true;

            }
            catch { return false; }
        }
        #endregion

        #region 打开上一次的脚本文件，设置默认显示页
        /// <summary>
        /// 打开上一次的脚本文件，设置默认显示页
        /// </summary>
        /// <param name="codeModels"></param>
        /// <param name="defaultIndex"></param>
        private void ShowScripts(List<CodeModel> codeModels, int defaultIndex)
        {
            // This one document serves as the home page tab, either when there are no saved tabs
            // or for the saved entry flagged IsFristPage; it gets no IsActiveChanged or Closing
            // handler here.
            LayoutDocument document = new LayoutDocument();

            if (codeModels.Count == 0)  //默认打开一个新的首页
            {
                document.IconSource = new BitmapImage(IconRight);
                document.Title = "首页";
                CtrMainPage ctrMain = new CtrMainPage();
                document.Content = ctrMain;
                AddMainPageEvent(ctrMain);
                documentPane.Children.Add(document);
            }

            // Tabs are rebuilt in saved order, which keeps defaultIndex pointing at the same tab
            // it did when saved.
            foreach (var item in codeModels)
            {
                if (item.IsFristPage)
                {
                    document.IconSource = new BitmapImage(IconRight);
                    document.Title = "首页";
                    CtrMainPage ctrMain = new CtrMainPage();
                    document.Content = ctrMain;
                    AddMainPageEvent(ctrMain);
                    documentPane.Children.Add(document);
                    continue;
                }
                // Script tabs are rebuilt from the saved text, path, title and saved flag instead
                // of rereading the file, so unsaved edits come back after a restart.
                LayoutDocument layoutDocument = new LayoutDocument();
                layoutDocument.IsActiveChanged += LayoutDocument_IsActiveChanged; // 标签切换事件
                layoutDocument.Closing += LayoutDocument_Closing;  // 标签关闭事件
                layoutDocument.IconSource = new BitmapImage(IconRight); // 图标格式，可修改
                CodeEditor codeEditor = new CodeEditor();
                // Per links the editor to its own tab, Host to this window, and TraceScale to
                // SetScale so a scale change in one editor can reach the others.
                codeEditor.Per = layoutDocument;
                codeEditor.Host = this;
                codeEditor.TraceScale = SetScale;
                codeEditor.funList = funList;
                codeEditor.CurrPath = item.FilePath;
                codeEditor.IsSaved = item.isSaved;
                codeEditor.txtCode.Text = item.Code;
                layoutDocument.Title = item.Title;
                layoutDocument.Content = codeEditor;
                documentPane.Children.Add(layoutDocument);
            }

            // Example: three restored tabs with a saved index of 2 select the third tab.
            if (documentPane.Children.Count >= defaultIndex)
            {
                documentPane.SelectedContentIndex = defaultIndex;
            }
        }
        #endregion

        #region 获取已打开的脚本列表
        /// <summary>
        /// 获取当前所有打开的页面信息
        /// </summary>
        /// <returns></returns>
        private List<CodeModel> GetOpenedCodeList()
        {
            // Every tab is recorded in pane order; a tab without a CodeEditor is stored only as an
            // IsFristPage marker, which ShowScripts turns back into a home page.
            List<CodeModel> codeModels = new List<CodeModel>();
            foreach (LayoutContent item in documentPane.Children)
            {
                CodeEditor codeEditor = item.Content as CodeEditor;
                if (codeEditor == null)
                {
                    codeModels.Add(new CodeModel() { IsFristPage = true });
                }
                else
                {
                    // For example, tabs [home, a.txt, b.txt] save as a marker plus two code
                    // entries carrying text, path, saved flag and title.
                    codeModels.Add(new CodeModel() { Code = codeEditor.txtCode.Text, FilePath = codeEditor.CurrPath, isSaved = codeEditor.IsSaved, Title = item.Title, IsFristPage = false });
                }
            }
            return codeModels;
        }
        #endregion

        #endregion

        #region 窗体关闭监听事件
        /// <summary>
        /// 窗口关闭监听事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Saving is skipped after a failed load so the reset cache stays deleted.
            if (IsLoadError == false)
            {
                SaveConfigModel(); // 实现界面上次打开信息记录并保存
            }
        }

        #region 保存窗体状态
        /// <summary>
        /// 记录构造界面布局配置文件对象
        /// </summary>
        private void SaveConfigModel()
        {
            // Tabs and the selected index are read from the same documentPane order, so a selected
            // b.txt in [home, a.txt, b.txt] saves as index 2 and is selected again by ShowScripts.
            ConfigModel.CodeList = GetOpenedCodeList();
            ConfigModel.CodeIndex = documentPane.SelectedContentIndex;
            ConfigModel.Data = hexEditor.hexCore.GetData();

            // The whole dock arrangement is serialized to XML bytes and kept in TraceLayout for
            // LoadConfigModel to deserialize.
            XmlLayoutSerializer layout = new XmlLayoutSerializer(DockPage); // 界面布局配置文件对象
            MemoryStream stream = new MemoryStream();
            layout.Serialize(stream);
            ConfigModel.TraceLayout = stream.ToArray();

            // 这早设置窗口状态
            ConfigModel.IsTraceWindowsMax = this.WindowState == WindowState.Maximized ? true : false;
            // ActualWidth and ActualHeight are the rendered size at closing time.
            ConfigModel.TraceWindowsWidth = this.ActualWidth;
            ConfigModel.TraceWindowsHeight = this.ActualHeight;

            // The full model goes to Config.TraceCache, the same file LoadConfig reads on the next
            // start.
            Tools.WriteByXML<TraceConfigModelModel>(ConfigModel, Config.TraceCache);
        }


        #endregion
        #endregion


        #region 菜单栏处理

        #region 新建按钮点击事件
        /// <summary>
        /// 新建一个脚本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            NewScript();
        }

        /// <summary>
        /// 新建脚本并打开
        /// </summary>
        private void NewScript()
        {
            // WinAddName is modal and owned by this window; only a true dialog result adds the
            // tree item and opens the new file.
            WinAddName w = new WinAddName();
            w.Owner = this;
            if (w.ShowDialog().Value)
            {
                //先写入侧边栏脚本列表
                AddTreeItem(w.FileName);
                //创建新页面
                NewOpenCode(w.CurrFilePath);
            }
        }
        #endregion

        #region 打开文件代码并写入编辑器
        /// <summary>
        /// 打开文件代码并写入编辑器
        /// </summary>
        /// <param name="filePath"></param>
        public void NewOpenCode(String filePath)
        {
            // If the path is already open, IsFileOpened selects that tab and nothing new is
            // created; matching is exact string equality on CurrPath, so callers build paths the
            // same way to hit the existing tab.
            if (IsFileOpened(filePath)) return;
            LayoutDocument layoutDocument = new LayoutDocument();
            layoutDocument.IsActiveChanged += LayoutDocument_IsActiveChanged;
            layoutDocument.Closing += LayoutDocument_Closing;
            layoutDocument.IconSource = new BitmapImage(IconRight);
            // The editor is wired the same way as in ShowScripts, but its text and path come from
            // OpenCode reading the file and its tab title from codeEditor.FileName.
            CodeEditor codeEditor = new CodeEditor();
            codeEditor.Per = layoutDocument;
            codeEditor.Host = this;
            codeEditor.funList = funList;
            codeEditor.TraceScale = SetScale;
            codeEditor.OpenCode(filePath);
            layoutDocument.Title = codeEditor.FileName;
            layoutDocument.Content = codeEditor;
            documentPane.Children.Add(layoutDocument);
            // Selecting the new tab makes it CurrCodeEditor, which the run and debug context menu
            // handlers rely on right after calling this method.
            layoutDocument.IsSelected = true;
        }
        #endregion

        #region 判断当前文件是否已打开
        /// <summary>
        /// 判断当前文件是否已打开
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool IsFileOpened(string filePath)
        {
            // Besides reporting, a match is selected as a side effect, bringing the already open
            // tab to the front.
            foreach (LayoutContent item in documentPane.Children)
            {
                CodeEditor codeEditor = item.Content as CodeEditor;
                if (codeEditor != null)
                {
                    if (codeEditor.CurrPath == filePath)
                    {
                        item.IsSelected = true;
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region  判断文件是否已打开
        /// <summary>
        /// 判断文件是否已经打开
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public LayoutContent FileOpenedDoc(string filePath)
        {
            // Same search as IsFileOpened, also selecting the match, but returns the tab so the
            // caller can close it; the home page tab never matches.
            foreach (LayoutContent item in documentPane.Children)
            {
                CodeEditor codeEditor = item.Content as CodeEditor;
                if (codeEditor != null && codeEditor.CurrPath == filePath)
                {
                    item.IsSelected = true;
                    return item;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// 全局设置缩放
        /// </summary>
        public void SetScale()
        {
            // Called back by a CodeEditor through its TraceScale delegate; every other CodeEditor
            // tab gets SetScaleMsg, while the selected tab is skipped.
            foreach (LayoutContent item in documentPane.Children)
            {
                if (item != documentPane.SelectedContent)  //排除当前页
                {
                    CodeEditor codeeditor = item.Content as CodeEditor;
                    if (codeeditor != null)
                    {
                        codeeditor.SetScaleMsg();
                    }
                }
            }
        }

        #region 打开按钮点击事件
        /// <summary>
        /// 点击打开按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region 保存按钮点击事件
        /// <summary>
        /// 保存按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // CurrCodeEditor is null when no tab is selected or the home page is selected, so
            // editing commands then do nothing.
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.SaveScript();
            }
        }
        #endregion

        #region 保存全部按钮点击事件
        /// <summary>
        /// 保存全部按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveAll_Click(object sender, RoutedEventArgs e)
        {
            // Saves every open CodeEditor tab in pane order; the home page is skipped because its
            // content is not a CodeEditor.
            foreach (LayoutContent item in documentPane.Children)
            {
                CodeEditor codeEditor = item.Content as CodeEditor;
                if (codeEditor != null)
                {
                    codeEditor.SaveScript();
                }
            }
        }
        #endregion

        #region 粘贴按钮点击事件
        /// <summary>
        /// 粘贴按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPast_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                // The clipboard and edit commands below all act on txtCode of the selected tab.
                CurrCodeEditor.txtCode.Paste();

            }
        }

        #endregion

        #region 复制按钮点击事件
        /// <summary>
        /// 复制按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.txtCode.Copy();
            }
        }
        #endregion

        #region 剪切按钮点击事件
        /// <summary>
        /// 剪切按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCut_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.txtCode.Cut();
            }
        }
        #endregion

        #region 全选按钮点击事件
        /// <summary>
        /// 全选按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetAll_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.txtCode.SelectAll();
            }
        }
        #endregion

        #region 撤销按钮点击事件
        /// <summary>
        /// 撤销按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUndo_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.txtCode.Undo();
            }
        }
        #endregion

        #region 重做按钮点击时间
        /// <summary>
        /// 重做按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRedo_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.txtCode.Redo();
            }
        }
        #endregion

        #region 响应寻找按钮
        /// <summary>
        /// 查找按钮响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFind_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                // Find and Replace are handled inside the selected CodeEditor.
                CurrCodeEditor.Find();
            }
        }
        #endregion

        #region 响应替换按钮
        /// <summary>
        /// 替换按钮响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReplace_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.Replace();
            }
        }
        #endregion

        #region 字体缩放
        /// <summary>
        /// 放大字体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnScriptFontMax_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                // Font scale buttons act on the selected editor; that editor can call SetScale to
                // update the rest.
                CurrCodeEditor.ScaleMax();
            }
        }

        /// <summary>
        /// 恢复字体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnScriptFontNormal_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.ScaleNormal();
            }
        }

        /// <summary>
        /// 缩小字体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnScriptFontMin_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.ScaleMin();
            }
        }
        #endregion

        #region 脚本目录
        /// <summary>
        /// 打开脚本目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnScriptCotent_Click(object sender, RoutedEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                CurrCodeEditor.StartContent();
            }
        }
        #endregion

        #region 快速插入
        /// <summary>
        /// 快速插入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstFunctionList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (CurrCodeEditor != null)
            {
                // The selected entry is one of the anonymous objects from loadFunctionList; its
                // Text, the function name, replaces the editor's selection or is inserted at the
                // caret.
                dynamic currenItem = lstFunctionList.SelectedItem;
                CurrCodeEditor.txtCode.SelectedText = currenItem.Text;
            }
        }
        #endregion

        /// <summary>
        /// 返回当前正在编辑的代码窗口，如果没有编辑窗口则返回null
        /// </summary>
        public CodeEditor CurrCodeEditor
        {
            get
            {
                // A selected tab whose content is not a CodeEditor, such as the home page, also
                // yields null.
                if (documentPane.SelectedContent != null)
                {
                    return documentPane.SelectedContent.Content as CodeEditor;
                }
                return null;
            }
        }

        #region 快捷键
        /// <summary>
        /// 窗口快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The preview event sees keys before the focused control does; F5 runs and F6 debugs,
            // and these two branches have no return but no Ctrl check below can match those keys.
            if (e.Key == Key.F5)
            {
                btnRun_Click(sender, e);
            }
            else if (e.Key == Key.F6)
            {
                btnDebug_Click(sender, e);
            }

            // The modifier test masks only Ctrl, so Ctrl+Shift+N also counts as Ctrl+N; Ctrl+O
            // loads input data rather than opening a script.
            if (e.Key == Key.N && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                NewScript();
                return;
            }
            if (e.Key == Key.S && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                btnSave_Click(sender, e);
                return;
            }
            if (e.Key == Key.O && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                btnLoadData_Click(sender, e);
                return;
            }
            if (e.Key == Key.F && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                btnFind_Click(sender, e);
                return;
            }
            if (e.Key == Key.H && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                btnReplace_Click(sender, e);
            }
        }
        #endregion

        #endregion

        #region 布局菜单点击事件

        /// <summary>
        /// 日志输出布局
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenPanelLog_Click(object sender, RoutedEventArgs e)
        {
            ShowDocument(panelLog);
        }

        /// <summary>
        /// 监测面板布局
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void watch_Click(object sender, RoutedEventArgs e)
        {
            ShowDocument(panelWatch);
        }

        /// <summary>
        /// 函数列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void funList_Click(object sender, RoutedEventArgs e)
        {
            ShowDocument(paneFunctionList);
        }
        /// <summary>
        /// 资源管理器布局
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickRes_Click(object sender, RoutedEventArgs e)
        {
            ShowDocument(panelRes);
        }

        /// <summary>
        /// 解析树布局
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tagTree_Click(object sender, RoutedEventArgs e)
        {
            ShowDocument(panelTree);
        }
        /// <summary>
        /// 数据流布局
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Data_Click(object sender, RoutedEventArgs e)
        {
            ShowDocument(panelData);
        }

        /// <summary>
        /// 显示文档
        /// </summary>
        /// <param name="panel"></param>
        private void ShowDocument(LayoutAnchorable panel)
        {
            // A hidden panel is shown again, a visible one is activated, and in both cases it
            // becomes the selected item of its pane.
            if (panel.IsHidden)
            {
                panel.Show();
            }
            else if (panel.IsVisible)
            {
                panel.IsActive = true;
            }
            panel.IsSelected = true;
        }

        #endregion

        #region 首页
        /// <summary>
        /// 打开首页，已打开则切换到首页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFpage_Click(object sender, RoutedEventArgs e)
        {
            // Only one home page is kept: an existing one is selected instead of creating another.
            foreach (LayoutContent item in documentPane.Children)
            {
                if (item.Content is CtrMainPage)
                {
                    item.IsSelected = true;
                    return;
                }
            }
            LayoutDocument document = new LayoutDocument();
            // The new home tab gets the active-change handler but no Closing handler;
            // LayoutDocument_Closing only prompts for CodeEditor tabs anyway.
            document.IsActiveChanged += LayoutDocument_IsActiveChanged;
            document.IconSource = new BitmapImage(IconRight);
            document.Title = "首页";
            CtrMainPage ctrMain = new CtrMainPage();
            document.Content = ctrMain;
            AddMainPageEvent(ctrMain);
            documentPane.Children.Add(document);
            document.IsSelected = true;
        }

        /// <summary>
        /// 绑定首页的事件
        /// </summary>
        /// <param name="ctrMain"></param>
        private void AddMainPageEvent(CtrMainPage ctrMain)
        {
            // The home page labels forward to the menu handlers for new script, data import and
            // API help.
            ctrMain.labNew.PreviewMouseUp += MainPage_New_PreviewMouseUp;
            ctrMain.labDataImport.PreviewMouseUp += MainPage_DataImport_PreviewMouseUp;
            ctrMain.labAPI.PreviewMouseUp += MainPage_API_PreviewMouseUp;
        }

        private void MainPage_New_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            btnNew_Click(sender, e);
        }

        private void MainPage_DataImport_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            btnLoadData_Click(sender, e);
        }

        private void MainPage_API_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            btnHelp_Click(sender, e);
        }
        #endregion

        #region 工具窗口
        /// <summary>
        /// 端口编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBingPort_Click(object sender, RoutedEventArgs e)
        {
            // The port editor is modal and owned by this window.
            Window window = new WinPortEditor();
            window.Owner = this;
            window.ShowDialog();
        }

        /// <summary>
        /// 帮助文档
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            // The help window receives the same funList used for the function list.
            new WinDocument() { funList = funList }.ShowDialog();
        }
        #endregion


        #region 树状脚本栏处理

        #region 读取脚本库创建树图
        /// <summary>
        /// 根据codeTitle在左侧列表中加入子节点
        /// </summary>
        /// <param name="fileName"></param>
        private void AddTreeItem(String fileName)
        {
            //加入并设置图标样式format
            ImageSource icon = new BitmapImage(IconRight);
            // 树状数据构造并添加到Tree控件
            TreeItem item = new TreeItem() { Text = fileName, Foreground = new SolidColorBrush(Config.Theme.General_Foreground), Icon = icon };
            // Tree items hold only the file name in Text; the script handlers treat it as a file
            // directly inside MangoScriptDir.
            treeCode.Items.Add(item);

        }
        #endregion

        #region 双击打开脚本事件
        /// <summary>
        /// 打开脚本文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeCode_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (treeCode.SelectedItem != null)
            {
                TreeItem selectedItem = treeCode.SelectedItem as TreeItem;
                // The path is built as directory plus backslash plus name, matching the paths
                // checked by IsFileOpened and FileOpenedDoc.
                NewOpenCode(Config.MangoScriptDir + @"\" + selectedItem.Text);
            }
        }
        #endregion

        #region 右键菜单打开脚本事件
        /// <summary>
        /// 打开脚本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void meunScriptOpen_Click(object sender, RoutedEventArgs e)
        {
            if (treeCode.SelectedItem != null)
            {
                TreeItem selectedItem = treeCode.SelectedItem as TreeItem;
                NewOpenCode(Config.MangoScriptDir + @"\" + selectedItem.Text);
            }
        }
        #endregion

        #region 右键菜单运行脚本事件
        /// <summary>
        /// 运行脚本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void meunScriptRun_Click(object sender, RoutedEventArgs e)
        {
            if (treeCode.SelectedItem != null)
            {
                //打开当前脚本
                TreeItem selectedItem = treeCode.SelectedItem as TreeItem;
                // Opening first, or selecting the already open tab, makes this script
                // CurrCodeEditor before the run starts; the null arguments are only passed on to
                // handlers that do not read them.
                NewOpenCode(Config.MangoScriptDir + @"\" + selectedItem.Text);
                btnRun_Click(null, null);
            }
        }
        #endregion

        #region 右键菜单调试脚本事件
        /// <summary>
        /// 调试脚本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void meunScriptDebug_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence as running, but the opened script is only compiled.
            if (treeCode.SelectedItem != null)
            {
                TreeItem selectedItem = treeCode.SelectedItem as TreeItem;

                //打开当前脚本
                NewOpenCode(Config.MangoScriptDir + @"\" + selectedItem.Text);

                //调试脚本
                btnDebug_Click(null, null);
            }
        }
        #endregion

        #region 右键菜单重命名脚本事件
        /// <summary>
        /// 重命名脚本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void meunScriptRename_Click(object sender, RoutedEventArgs e)
        {
            if (treeCode.SelectedItem != null)
            {
                TreeItem selectedItem = treeCode.SelectedItem as TreeItem;

                // WinRename gets the current name; on a true result this handler updates only the
                // open tab and the tree item, and does nothing to the file itself.
                WinRename winRename = new WinRename();
                winRename.oldFileName = selectedItem.Text;
                if (winRename.ShowDialog().Value)
                {
                    string oldName = ((TreeItem)treeCode.SelectedItem).Text;
                    // The open tab is found by its title, which NewOpenCode set from the file
                    // name; only the first match is changed, and a match without a CodeEditor
                    // keeps its path unchanged.
                    foreach (LayoutContent layoutContent in documentPane.Children)
                    {
                        if (layoutContent.Title == oldName)
                        {
                            layoutContent.Title = winRename.FileName;
                            CodeEditor currView = layoutContent.Content as CodeEditor;   //当前脚本
                            if (currView == null) break;
                            currView.CurrPath = Path.Combine(Config.MangoScriptDir, winRename.FileName); //更新当前脚本地址
                            break;
                        }
                    }
                    ((TreeItem)treeCode.SelectedItem).Text = winRename.FileName;
                }
            }
        }
        #endregion

        #region 右键菜单删除脚本事件
        /// <summary>
        /// 删除脚本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void meunScriptDelete_Click(object sender, RoutedEventArgs e)
        {
            if (treeCode.SelectedItem != null)
            {
                TreeItem selectedItem = treeCode.SelectedItem as TreeItem;

                // Deletion needs confirmation in a question dialog; only OK proceeds.
                if (NMessageBox.Show(this, "确定删除脚本文件：" + selectedItem.Text, "操作", NMessageButton.OKCancel, NMesageIcon.Question) == NDialogResult.OK)
                {
                    string deleadFileDir = Config.MangoScriptDir + @"\" + selectedItem.Text;

                    //如果当前文件已存在打开状态则删除页面
                    LayoutContent fileOpenedDoc = FileOpenedDoc(deleadFileDir);
                    // Closing an open tab first goes through LayoutDocument_Closing, which may
                    // prompt to save unsaved changes.
                    if (fileOpenedDoc != null)
                        fileOpenedDoc.Close();

                    // The tree item is removed before the file is deleted from MangoScriptDir.
                    treeCode.Items.Remove(treeCode.SelectedItem);
                    File.Delete(deleadFileDir);
                }
            }
            else
            {
                NTips.Show(this, "没有选中文件项！", 3000);
            }
        }
        #endregion

        #region 右键菜单属性设置脚本事件
        /// <summary>
        /// 脚本属性设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void meunScriptProperty_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #endregion


        #region 标签页事件
        /// <summary>
        /// 标签切换时刷新代码折叠
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LayoutDocument_IsActiveChanged(object sender, EventArgs e)
        {
            // Folding is removed from every editor and then added only to the selected one, so at
            // most one editor holds folding at a time; the event fires on both activation and
            // deactivation.
            foreach (LayoutContent item in documentPane.Children)
            {
                CodeEditor codeEditor = item.Content as CodeEditor;
                if (codeEditor != null)
                {
                    codeEditor.DeleteFolding();
                }
            }
            if (documentPane.SelectedContent != null)
            {
                CodeEditor current = documentPane.SelectedContent.Content as CodeEditor;
                if (current != null)
                {
                    current.InsertFolding();
                }
            }
        }

        /// <summary>
        /// 标签关闭时提示保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LayoutDocument_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            LayoutDocument document = sender as LayoutDocument;
            if (document != null)
            {
                CodeEditor codeEditor = document.Content as CodeEditor;
                // Only a CodeEditor tab with unsaved changes prompts; other tabs close without
                // asking.
                if (codeEditor != null && !codeEditor.IsSaved)
                {
                    // Yes saves and lets the tab close, No closes without saving, and Cancel or
                    // dismissing the dialog sets e.Cancel so the tab stays open.
                    NDialogResult result = NMessageBox.Show(this, "当前脚本尚未保存，是否保存？", "提示", NMessageButton.YesNoCancel, NMesageIcon.Question);
                    if (result == NDialogResult.Yes)
                    {
                        codeEditor.SaveScript();
                        return;
                    }
                    if (result == NDialogResult.No)
                    {
                        return;
                    }
                    e.Cancel = true;
                }
            }
        }
        #endregion


        #region 数据加载
        /// <summary>
        /// 从文件加载数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLoadData_Click(object sender, RoutedEventArgs e)
        {
            // Uses the Windows Forms file dialog; the whole chosen file is read into memory and
            // replaces the hex editor's current data.
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = "所有文件|*.*";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte[] data = File.ReadAllBytes(dialog.FileName);
                hexEditor.hexCore.LoadData(data);
            }
        }

        /// <summary>
        /// 从HEX字符串加载数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLoadHexStr_Click(object sender, RoutedEventArgs e)
        {
            // WinHexStrToBytes is modal and owned by this window; on a true result its Data
            // replaces the hex editor's bytes.
            WinHexStrToBytes win = new WinHexStrToBytes();
            win.Owner = this;
            if (win.ShowDialog().Value)
            {
                byte[] data = win.Data;
                hexEditor.hexCore.LoadData(data);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="data"></param>
        public void LoadData(byte[] data)
        {
            // Public entry that replaces the hex editor contents with the given bytes, the same
            // effect as the two load buttons.
            hexEditor.hexCore.LoadData(data);
        }
        #endregion

        #region 日志输出
        private void TraceManager_EventTraceLog(object sender, TraceEventArgs e)
        {
            // Forwards the message, its level and the trace item to W.
            W(e.Message, e.TraceLogType, e.Trace);
        }

        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="type"></param>
        /// <param name="trace"></param>
        public void W(string msg, TraceLogType type, TraceBase trace)
        {
            // Each call appends one paragraph: a small level icon followed by prefixed text,
            // tagged so a later click can jump back into the script.
            Paragraph paragraph = new Paragraph();
            paragraph.Margin = new Thickness(2);
            paragraph.Padding = new Thickness(0);
            paragraph.PreviewMouseLeftButtonDown += Paragraph_PreviewMouseLeftButtonDown;
            // The tag stores the tab selected at logging time, so a click later returns to that
            // tab even if the user has switched tabs since.
            paragraph.Tag = new LogTag() { Trace = trace, TraceCode = documentPane.SelectedContent };
            BitmapImage icon = null;
            Run run = null;
            if (type == TraceLogType.Warning)
            {
                icon = new BitmapImage(new Uri("pack://application:,,,/DataTrace;component/icons/warning_16px.png", UriKind.Absolute));
                run = new Run("警告：" + msg);
                paragraph.Foreground = Brushes.Orange;
            }
            else if (type == TraceLogType.Error)
            {
                icon = new BitmapImage(new Uri("pack://application:,,,/DataTrace;component/icons/error_16px.png", UriKind.Absolute));
                run = new Run("错误：" + msg);
                paragraph.Foreground = Brushes.Red;
                // Errors also show and activate the log panel so they are not missed; warnings and
                // information only append.
                panelLog.Show();
                panelLog.IsActive = true;
            }
            else
            {
                icon = new BitmapImage(new Uri("pack://application:,,,/DataTrace;component/icons/info_16px.png", UriKind.Absolute));
                run = new Run("提示：" + msg);
            }
            // The icon is drawn at 10 by 10 inline, in front of the 12 point message text.
            InlineUIContainer container = new InlineUIContainer(new Image() { Width = 10, Height = 10, Source = icon });
            paragraph.Inlines.Add(container);
            run.FontSize = 12;
            paragraph.Inlines.Add(run);
            // Messages pile up in the current log document until btnRun_Click or btnDebug_Click
            // replaces it.
            txtLog.Document.Blocks.Add(paragraph);
        }

        /// <summary>
        /// 点击日志定位到脚本位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Paragraph_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The clicked paragraph's LogTag gives the tab to select and the character range to
            // highlight in its editor.
            Paragraph paragraph = sender as Paragraph;
            if (paragraph == null)
            {
                return;
            }
            if (paragraph.Tag is LogTag)
            {
                LogTag logTag = paragraph.Tag as LogTag;
                TraceBase trace = logTag.Trace;
                LayoutContent traceCode = logTag.TraceCode;
                if (trace != null || traceCode != null)
                {
                    try
                    {
                        // The tab is selected first; then the trace's ScriptIndex and ScriptLength
                        // select text, so a trace at index 40 with length 12 selects characters 40
                        // to 51. If the trace is null or the tab holds no CodeEditor, that second
                        // step throws and the catch ignores it.
                        traceCode.IsSelected = true;
                        (traceCode.Content as CodeEditor).txtCode.Select(logTag.Trace.ScriptIndex, logTag.Trace.ScriptLength);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        #endregion

        #region 运行脚本
        /// <summary>
        /// 运行脚本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRun_Click(object sender, RoutedEventArgs e)
        {
            // Running needs a selected CodeEditor; with the home page or no tab selected, only a
            // tip is shown.
            if (CurrCodeEditor == null)
            {
                NTips.Show(this, "Error, No Resloved", 3000);
                return;
            }
            // The script is saved before every run, and the log is replaced so it holds only this
            // run's messages.
            btnSave_Click(sender, e);

            txtLog.Document = new PayloadFlowDocument();
            txtLog.IsDocumentEnabled = true;

            byte[] packData = hexEditor.hexCore.GetData();

            // Empty input offers a file load; RunCode reads the hex editor again, so bytes loaded
            // here are the ones analysed, and if the user declines, the run still goes on with the
            // empty data.
            if (packData == null || packData.Length == 0)
            {
                if (NMessageBox.Show(this, "当前数据为空，是否加载数据？", "提示", NMessageButton.OKCancel, NMesageIcon.Question) == NDialogResult.OK)
                    btnLoadData_Click(sender, e);
            }
            ShowDocument(panelTree);
            ShowDocument(panelData);
            // A non-empty selection is run on its own instead of the whole script.
            if (string.IsNullOrEmpty(CurrCodeEditor.txtCode.SelectedText))
            {
                RunCode(CurrCodeEditor.txtCode.Text);
            }
            else
            {
                RunCode(CurrCodeEditor.txtCode.SelectedText);
            }

        }
        #endregion

        #region 调试脚本
        /// <summary>
        /// 编译脚本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDebug_Click(object sender, RoutedEventArgs e)
        {
            // Debug only compiles: the assembly returned by AssemCode is not kept and nothing is
            // analysed; the user sees what TraceManager reports through its log event in the
            // freshly opened log panel.
            if (CurrCodeEditor == null)
            {
                NTips.Show(this, "Error, No Resloved", 3000);
                return;
            }
            btnSave_Click(sender, e);

            txtLog.Document = new PayloadFlowDocument();
            txtLog.IsDocumentEnabled = true;

            OpenPanelLog_Click(null, null);

            if (string.IsNullOrEmpty(CurrCodeEditor.txtCode.SelectedText))
            {
                TraceManager.AssemCode(CurrCodeEditor.txtCode.Text);
            }
            else
            {
                TraceManager.AssemCode(CurrCodeEditor.txtCode.SelectedText);
            }
        }
        #endregion

        #region 解析脚本并将数据写入解析树
        /// <summary>
        /// 编译脚本并解析当前数据
        /// </summary>
        /// <param name="code"></param>
        public void RunCode(string code)
        {
            // The tree is cleared before compiling, so a failed compile or analysis leaves it
            // empty rather than showing an older result.
            treeRoot.Items.Clear();
            ScriptAssem assem = TraceManager.AssemCode(code);
            if (assem == null)
            {
                return;
            }
            // The assembly is applied to the hex editor's current bytes; a null result stops here
            // and leaves the watch panel unchanged.
            TraceNode node = TraceManager.Analyse(hexEditor.hexCore.GetData(), assem);
            if (node == null)
            {
                return;
            }
            watchEditer.LoadWatch(node);
            TreeViewItem root = new TreeViewItem();
            root.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            root.IsExpanded = true;
            root.Header = node.Text;
            // Tag keeps the TraceNode so treeRoot_SelectedItemChanged can map a selected item back
            // to its byte range.
            root.Tag = node;
            AddTraceNodes(node.SubNodes, root);
            treeRoot.Items.Add(root);
        }

        /// <summary>
        /// 递归加入解析树节点
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="parent"></param>
        private void AddTraceNodes(List<TraceNode> nodes, TreeViewItem parent)
        {
            // Builds the tree depth first, one expanded TreeViewItem per node in list order;
            // SubNodes must not be null, and leaf nodes skip the recursion.
            foreach (TraceNode node in nodes)
            {
                TreeViewItem item = new TreeViewItem();
                item.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
                item.IsExpanded = true;
                item.Header = node.Text;
                item.Tag = node;
                // Child rows use Consolas; the root row created in RunCode keeps the default font.
                item.FontFamily = new FontFamily("Consolas");
                if (node.SubNodes.Count > 0)
                {
                    AddTraceNodes(node.SubNodes, item);
                }
                parent.Items.Add(item);
            }
        }

        /// <summary>
        /// 选中解析树节点时选中对应数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeRoot_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue == null)
            {
                return;
            }
            TreeViewItem item = e.NewValue as TreeViewItem;
            if (item != null)
            {
                // Items whose Tag is not a TraceNode are ignored.
                TraceNode node = item.Tag as TraceNode;
                if (node != null)
                {
                    // The hex selection runs from Offset to Offset plus Length: a node at offset 4
                    // with length 2 passes 4 and 6.
                    hexEditor.hexCore.SelectData(node.Offset, node.Offset + node.Length);
                }
            }
        }
        #endregion
    }
}
