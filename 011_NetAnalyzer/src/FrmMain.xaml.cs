/*
 * Main ribbon window of the packet analyzer, which sets up every panel and shared manager once the
 * window has loaded. The load handler runs InitializeSession first. It subscribes to hex editor
 * selection, builds the layout and theme, and hands this window's grid, hex editor, tree and
 * status callbacks to the static managers. It then fills the file, device and filter lists, starts
 * extensions and restores the saved window bounds. Only after that does it read a file passed in
 * through filePath, so the capture manager already holds its UI references. Listing devices can
 * end the whole process when no capture device can be queried.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using NetAnalyzer.Core;
using NetAnalyzer.Log;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.language;
using NetAnalyzer.Ver;
using Fluent;
using NetAnalyzer.Components;

namespace NetAnalyzer
{
    ///<summary>
    /// 主窗口
    ///</summary>
    public partial class FrmMain : RibbonWindow
    {
        /// <summary>
        /// 打开文件
        /// </summary>
        public string filePath { get; set; }
        /// <summary>
        /// 高亮实例
        /// </summary>
        HightLightDrawText highlighter = new HightLightDrawText();
        /// <summary>
        /// 数据包路由实例
        /// </summary>
        PacketTracer packetTracer;

        int selectedRowIndex;
        UserControl contentPanel;
        RibbonContextualTabGroup contextTabGroup;
        RibbonTabItem contextTab;
        WinFind findWindow;
        int pageIndex = 0;
        public int pstStart = 0;
        public int pstLength = 0;
        int lastSelectedRow = 0;

        System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle rowCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewTextBoxColumn colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
        System.Windows.Forms.DataGridViewTextBoxColumn colTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
        System.Windows.Forms.DataGridViewTextBoxColumn colSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
        System.Windows.Forms.DataGridViewTextBoxColumn colDestination = new System.Windows.Forms.DataGridViewTextBoxColumn();
        System.Windows.Forms.DataGridViewTextBoxColumn colProtocol = new System.Windows.Forms.DataGridViewTextBoxColumn();
        System.Windows.Forms.DataGridViewTextBoxColumn colInfo = new System.Windows.Forms.DataGridViewTextBoxColumn();
        System.Windows.Forms.ImageList protocolIcons;

        /// <summary>
        /// Grid and tree context menus are passed to API.Ex in ExtensionStart as menu hosts, so
        /// extensions can add their own items to them.
        /// </summary>
        System.Windows.Forms.ContextMenuStrip gridContextMenu;
        System.Windows.Forms.ToolStripMenuItem gridMenuItemA;
        System.Windows.Forms.ToolStripMenuItem gridMenuSave;
        System.Windows.Forms.ToolStripMenuItem gridMenuItemB;
        System.Windows.Forms.ToolStripMenuItem gridMenuMark;
        System.Windows.Forms.ToolStripMenuItem gridMenuExport;
        System.Windows.Forms.ToolStripSeparator gridMenuSeparator1;
        System.Windows.Forms.ToolStripMenuItem gridMenuDelete;
        System.Windows.Forms.ToolStripSeparator gridMenuSeparator2;
        System.Windows.Forms.ToolStripMenuItem gridMenuSelectAll;
        System.Windows.Forms.ToolStripMenuItem gridMenuFind;
        System.Windows.Forms.ToolStripMenuItem gridMenuHide;
        System.Windows.Forms.ToolStripMenuItem gridMenuShow;
        System.Windows.Forms.ToolStripMenuItem gridMenuColor;
        System.Windows.Forms.ToolStripMenuItem gridMenuClear;
        System.Windows.Forms.ToolStripSeparator gridMenuSeparator3;
        System.Windows.Forms.ToolStripMenuItem gridMenuProperties;
        System.Windows.Forms.ToolStripMenuItem gridMenuRefresh;
        System.Windows.Forms.ToolStripMenuItem gridMenuMoveTop;
        System.Windows.Forms.ToolStripMenuItem gridMenuMoveBottom;
        System.Windows.Forms.ToolStripMenuItem gridMenuCustom;
        System.Windows.Forms.ToolStripSeparator gridMenuSeparator4;
        System.Windows.Forms.ToolStripMenuItem gridMenuExpand;
        System.Windows.Forms.ToolStripMenuItem gridMenuCollapse;
        System.Windows.Forms.ToolStripMenuItem gridMenuCopyRow;
        System.Windows.Forms.ToolStripMenuItem gridMenuSearch;
        System.Windows.Forms.ToolStripSeparator gridMenuSeparator5;
        System.Windows.Forms.ToolStripMenuItem gridMenuOpen;
        System.Windows.Forms.ToolStripMenuItem gridMenuSaveRow;
        System.Windows.Forms.ToolStripMenuItem gridMenuRename;
        System.Windows.Forms.ToolStripMenuItem gridMenuRemove;
        System.Windows.Forms.ToolStripMenuItem gridMenuItemC;
        System.Windows.Forms.ToolStripMenuItem gridMenuPayload;
        System.Windows.Forms.ToolStripMenuItem gridMenuFirstTab;

        System.Windows.Forms.ContextMenuStrip treeContextMenu;
        System.Windows.Forms.ToolStripMenuItem treeMenuExpand;
        System.Windows.Forms.ToolStripMenuItem treeMenuCollapse;
        System.Windows.Forms.ToolStripSeparator treeMenuSeparator1;
        System.Windows.Forms.ToolStripMenuItem treeMenuCopy;
        System.Windows.Forms.ToolStripMenuItem treeMenuSearch;
        System.Windows.Forms.ToolStripSeparator treeMenuSeparator2;
        System.Windows.Forms.ToolStripMenuItem treeMenuItemA;
        System.Windows.Forms.ToolStripMenuItem treeMenuRename;
        System.Windows.Forms.ToolStripMenuItem treeMenuRemove;
        System.Windows.Forms.ToolStripMenuItem treeMenuDetails;
        System.Windows.Forms.ToolStripMenuItem treeMenuExportPdf;
        //十六进制编辑器中选中的字节
        byte[] packetBytes;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmMain()
        {
            // Named XAML controls are only usable after InitializeComponent, so hiding the payload
            // and stream tabs has to follow it.
            InitializeComponent();
            ribTabPayload.Visibility = Visibility.Collapsed;
            ribTabStream.Visibility = Visibility.Collapsed;

            // Setting ContextMenu to null leaves this status button with no right-click menu.
            btnStatusEnode.ContextMenu = null;
            txt_Source.Text = Properties.Resources.NotificationForHelp;
        }

        #region 数据初始化

        /// <summary>
        /// 界面初始化事件
        /// </summary>
        /// <param name="a">窗体对象</param>
        /// <param name="e">事件参数</param>
        private void OnFormLoaded(object a, RoutedEventArgs e)
        {
            InitializeSession();

            if (!String.IsNullOrEmpty(filePath) && 
                File.Exists(filePath))
            {
                // Runs only when filePath is non-empty and names an existing file; a missing file
                // is skipped without any message.
                PacketCaptureManager.PacketFileRead(filePath);

            }
        }

        /// <summary>
        /// 界面初始化实现
        /// </summary>
        private void InitializeSession()
        {
            // The hex editor's SelectionChanged is routed to OnSelectionChanged before the rest of
            // the setup runs.
            hexProtocol.hexCore.SelectionChanged += new EventHandler(OnSelectionChanged);//选中状态改变

            BuildLayout();

            ChangeTheme();//换肤

            // Manager wiring and the language load happen here. They come before the device list
            // is queried through PacketCaptureManager and before any file is read.
            ConfigureCoreManagers();

            SyncLanguageButtons();

            InitFileList();

            ExtensionStart();

            UpdateEncodingMenus();

            // If the device query throws, this call shows an install dialog and then exits the
            // process, so the steps after it do not run.
            LoadDeviceList();

            loadFilter();

            ShowVersionInfo();

            RestoreWindowBounds();

            LoadMangoScripts();
        }

        /// <summary>
        /// 配置类初始化
        /// </summary>
        void ConfigureCoreManagers()
        {
            // These delegates let the payload control and the managers report status text,
            // progress, totals and capture-state changes back through this window's own methods.
            ctrPayloadData.ShowStatus = new OptionHandlerStr(ShowLabStatusInfo);
            ctrPayloadData.EncodeChange = new OptionHandler(UpdateEncodingMenus);
            ctrWebStatisctics.host = this;
            PacketCaptureManager.Host = this;
            // The managers are set through their type names, so each one keeps a single shared
            // reference to this window's grid, hex editor and tree.
            PacketCaptureManager.grdProtocol = this.PacketGrid;
            PacketCaptureManager.hexEditor = this.hexProtocol.hexCore;
            PacketCaptureManager.treeProtocol = this.ConnectionTree;
            highlighter.Hex = this.hexProtocol.hexCore;
            PacketCaptureManager.ShowStatus = new OptionHandlerStr(ShowLabStatusInfo);
            PacketCaptureManager.ShowProgerssBar = new delProgressBar(ShowProgressValue);
            PacketCaptureManager.UICaptureConfig = new OptionHandlerBool(UICaptureConfig);
            PacketCaptureManager.ShowTotalCountHandler = new OptionHandler(ShowTotalCount);

            // The language file path is built as the language folder plus the configured
            // LanguageType plus ".xml". PacketTracer on the next line receives the result, so this
            // assignment must come first.
            Config.language = new LanguageManger().GetLanguage(Config.languageDirPath + Config.Common.LanguageType + ".xml");
            // PacketTracer draws into the connection tree and uses the highlighter that was tied
            // to the hex editor a few lines above.
            packetTracer = new PacketTracer(ConnectionTree, highlighter, Config.language);

            ConvertRegister.TxtModel = txtCvrtModel;

            ctrPayloadData.Host = this;
            ctrPayloadData.grdProtocol = this.PacketGrid;

            // Ribbon toggle states are copied from the saved Config.Common settings, so the
            // buttons match the loaded configuration.
            btnShowPayloadWindow.IsChecked = Config.Common.IsShowPayloadWindow;

            TcpViewrManager.Host = this;
            TcpViewrManager.grdProtocol = this.PacketGrid;
            TcpViewrManager.ShowStatus = new OptionHandlerStr(ShowLabStatusInfo);


            btnDebug.IsChecked = Config.Common.IsDebug;
            btnPlugsDisable.IsChecked = Config.Common.PlugsDisable;
            btnScrolEnd.IsChecked = Config.Common.IsAutoScrollingEnd;
            // The chained assignment applies IsTopmost to the window and to the button's checked
            // state in one step.
            btnTopmost.IsChecked = this.Topmost = Config.Common.IsTopmost;
            btnIncludeHost.IsChecked = Config.Common.IsShowPayloadHost;
            // Each theme button is checked only when ThemeType equals its value, so any other
            // theme value leaves both unchecked.
            btnThemeLight.IsChecked = Config.Common.ThemeType == ThemeType.Light;
            btnThemeDark.IsChecked = Config.Common.ThemeType == ThemeType.Dark;
            btnLocation.IsChecked = Config.Common.IsShowPostion;

        }
        void ShowVersionInfo()
        {
            ctrAbout.txtBGName.Text = NetAnalyzerVersion.Name;
            // The version label is the CommonResource.Version text with NetAnalyzerVersion.Version
            // added straight after it.
            ctrAbout.txtBGVersion.Text = CommonResource.Version + NetAnalyzerVersion.Version;
        }

        void ExtensionStart()
        {
            // When plug-ins are disabled it returns at once, so neither the debug output window
            // nor any API.Ex host is set up.
            if (Config.Common.PlugsDisable)
            {

                return;
            }

            if (Config.Common.IsDebug)
            {
                // The output window is given this window as Owner, so WPF keeps it above the main
                // window and closes it along with it.
                WinExtensionsOutput outputWin = new WinExtensionsOutput();
                outputWin.Owner = this;
                outputWin.Show();
            }

            //拓展初始化
            API.Ex.RibbonHost = ribbonToolbar;
            // Ribbon tabs, context menus, the hex editor and its output hooks are all assigned
            // before IniteMods, so extensions find their hosts when they initialize.
            API.Ex.RibTabStart = RibTabStart;
            API.Ex.RibTabAnalyise = RibTabAnalyise;
            API.Ex.RibTabData = RibTabData;
            API.Ex.RibTabTools = RibTabTools;
            API.Ex.RibTabConfig = RibTabConfig;
            API.Ex.GridMenuHost = gridContextMenu;
            API.Ex.TreeMenuHost = treeContextMenu;
            API.Ex.ribToolsGroupEx = ribToolsGroupEx;
            API.Ex.HexMenuHost = hexProtocol.ContextMenu;
            API.Ex.HexToolsHost = ribCvrtList;
            API.Ex.HextxtOutput = hexProtocol.txtOutput;
            API.Ex.HexEditor = hexProtocol.hexCore;
            API.Ex.HexShowOutput = new API.CvrtShowOutputHandler(hexProtocol.ShowCtrConvert);
            API.Ex.IniteMods();
        }

        void RestoreWindowBounds()
        {
            // Saved bounds are used only if the window was not maximized, both sizes are positive,
            // PosX is below 1300 and PosY is below 700. For example, PosX 1400 fails the test and
            // the window opens maximized.
            if (!Config.Common.IsMax
                && Config.Common.SizeWidth > 0
                && Config.Common.SizeHeigth > 0
                && Config.Common.PosX < 1300
                && Config.Common.PosY < 700)
            {
                WindowState = System.Windows.WindowState.Normal;
                this.Left = Config.Common.PosX;
                this.Top = Config.Common.PosY;
                this.Width = Config.Common.SizeWidth;
                this.Height = Config.Common.SizeHeigth;
            }
            else
            {
                WindowState = System.Windows.WindowState.Maximized;
            }
        }

        void InitFileList()
        {
            // Items are appended without clearing the list first, so a second call would add each
            // file again.
            foreach (string ttig in FileManager.FileList)
            {
                lstFileList.Items.Add(ttig);
            }
        }

        /// <summary>
        /// 过滤器项加载
        /// </summary>
        public void loadFilter()
        {
            // The list is cleared first, so this public method can be called again to reload
            // filters without leaving duplicates.
            cbxFilter.Items.Clear();
            foreach (string seleDev in FilterManager.FilterList)
            {
                cbxFilter.Items.Add(seleDev);
            }
        }

        /// <summary>
        /// 加载设备选项列表
        /// </summary>
        private void LoadDeviceList()
        {
            cbxDeviceList.Items.Clear();
            // Starts empty, and is replaced only if the device query succeeds.
            List<DeviceItem> devsItemLst = new List<DeviceItem>();

            try
            {
                devsItemLst = PacketCaptureManager.GetDeviceNameList();
            }
            catch (Exception ec)
            {
                // Any exception from the device query opens the install dialog. Only a true dialog
                // result triggers an install step.
                WinIntall winInstall = new WinIntall();
                if (winInstall.ShowDialog().Value)
                {
                    if (File.Exists(Config.WinPcapPath))
                    {
                        try
                        {
                            // If the installer file at Config.WinPcapPath exists it is launched.
                            // Otherwise the default browser opens the download page.
                            Process.Start(Config.WinPcapPath);
                        }
                        catch (Exception e0)
                        {
                            // A failure to start the installer is only logged under this resource
                            // key, and the process still exits below.
                            LogWriter.W(LogType.ERROR, /*安装Winpcap文件失败*/ "NetAnalyzer.Winpcap_Install_Error");
                        }
                    }
                    else
                    {
                        Process.Start("http://www.winpcap.org/install/");
                    }
                }

                // Whatever the dialog returned, the process exits with code 0, so the return after
                // it is never reached.
                Environment.Exit(0);
                return;
            }


            foreach (DeviceItem devItem in devsItemLst)
            {
                //type    //0 ->  local  1->remote
                ImageSource icon = devItem.DevType == 0 ? new BitmapImage(CommonResource.DeviceIconURL) : new BitmapImage(CommonResource.RemoteDeviceIconURL);
                // Each combo entry holds the device name, icon, IP address and a brush made from
                // the theme's foreground color.
                DeviceEntry2<string, ImageSource, string, SolidColorBrush> item = new DeviceEntry2<string, ImageSource, string, SolidColorBrush>(
                    devItem.DevName,
                    icon,
                    devItem.IPAddress,
                    new SolidColorBrush(Config.Theme.General_Foreground));
                cbxDeviceList.Items.Add(item);
            }
            //选择设备列表
            if (cbxDeviceList.Items.Count > Config.Common.DeviceIndex && Config.Common.DeviceIndex > 0)
            {
                cbxDeviceList.SelectedIndex = Config.Common.DeviceIndex;
            }
            else if (cbxDeviceList.Items.Count > 0)
            {
                cbxDeviceList.SelectedIndex = 0;
            }
        }

        #endregion

    }
}
