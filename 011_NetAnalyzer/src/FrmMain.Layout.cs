/*
 * Builds the main window's ribbon, backstage, main work area and status bar in code, instead of in
 * markup, and wires each control's events to handlers on the same partial class. InitializeLayout
 * runs in two phases. It first creates each control and subscribes its event handlers, then
 * composes the tree: tabs into the ribbon, tab items into contextual groups, menu items into split
 * and drop-down buttons, the WinForms packet grid into its host, and the hex editor's context
 * menu. The composition phase reads fields assigned in the first phase, so it must stay after
 * them. Many buttons on different tabs share one handler, so the same action can start from
 * several places.
 */
using System.Windows;
using Fluent;
using NetAnalyzer.Controls;
using NetAnalyzer.Components;
using NetAnalyzer.Components.Com;

namespace NetAnalyzer
{
    /// <summary>
    ///FrmMai 的交互逻辑
    /// </summary>
    public partial class FrmMain : RibbonWindow
    {
        #region 主体区域

        // hexProtocol.ContextMenu: FrmMain.xaml keeps it in the window resources, where the XAML compiler makes no fields
        private System.Windows.Controls.ContextMenu menuHex;
        /// <summary>
        /// Each of these items is created and given its Click handler in InitializeLayout. They are
        /// added to menuHex in the order they are declared here, and that is the order in which
        /// they appear in the menu.
        /// </summary>
        private System.Windows.Controls.MenuItem menuHexCopyBytes;
        private System.Windows.Controls.MenuItem menuHexCopyRaw;
        private System.Windows.Controls.MenuItem menuHexCopyCode;
        private System.Windows.Controls.MenuItem menuHexToIPv4;
        private System.Windows.Controls.MenuItem menuHexToNumberLI;
        private System.Windows.Controls.MenuItem menuHexToNumberLU;
        private System.Windows.Controls.MenuItem menuHexToNumberHI;
        private System.Windows.Controls.MenuItem menuHexToNumberHU;
        private System.Windows.Controls.MenuItem menuHexToString;

        #endregion

        /// <summary>
        /// 创建界面控件并绑定事件
        /// </summary>
        private void InitializeLayout()
        {
            // The window-level handlers are attached first. Loaded is raised after the window has
            // been laid out, so by then the controls built below are in place. Closing carries a
            // cancelable argument, so OnWindowClosing can stop the window from closing.
            Loaded += OnFormLoaded;
            Closing += OnWindowClosing;
            // PreviewKeyDown is a tunneling event. The window sees each key press before the
            // focused child control does, so shortcut keys work whichever control has focus.
            PreviewKeyDown += HandleShortcutKey;

            // 功能区与后台菜单
            ribbonToolbar = new Fluent.Ribbon();
            // This handler is attached before any tab is added in the composition block, so it is
            // already in place when tabs first enter the ribbon.
            ribbonToolbar.SelectedTabChanged += OnRibbonTabChanged;
            ribBackStage = new Fluent.Backstage();
            RibMenuOpen = new Fluent.BackstageTabItem();
            RibMenuOpenDA = new Fluent.Button();
            // The backstage "open" button and ribOpenBtn on the Start tab both use
            // OpenCaptureFile, so opening a capture from either place behaves the same way.
            RibMenuOpenDA.Click += OpenCaptureFile;
            lstFileList = new System.Windows.Controls.ListBox();
            // MouseDoubleClick on a WPF ListBox is raised for a double-click anywhere inside the
            // list box, not only on an item.
            lstFileList.MouseDoubleClick += OpenSelectedCapture;
            RibMenuSavd = new Fluent.Button();
            // Save and save-as are wired to different handlers. Plain save uses SaveCaptureFile
            // and save-as uses SaveCaptureFileIfAny. The same pair is wired again on the Start
            // tab's split button and its menu item.
            RibMenuSavd.Click += SaveCaptureFile;
            RibMenuSaveAs = new Fluent.Button();
            RibMenuSaveAs.Click += SaveCaptureFileIfAny;
            // The help, about, license and pay pages and their tab items are created without event
            // handlers in this method.
            ctrhelp = new CtrHelpPage();
            tabSp = new System.Windows.Controls.TabControl();
            tabSp1 = new Fluent.SeparatorTabItem();
            tabSp4 = new System.Windows.Controls.TabItem();
            ctrAbout = new CtrAboutPage();
            tabSp3 = new System.Windows.Controls.TabItem();
            ctrLicense = new CtrLicensePage();
            tabSp2 = new System.Windows.Controls.TabItem();
            tapSp4 = new System.Windows.Controls.TabItem();
            txt_Source = new System.Windows.Controls.TextBox();
            pay = new CtrPay();

            // 开始
            RibTabStart = new Fluent.RibbonTabItem();
            ribGrpDataPacket = new Fluent.RibbonGroupBox();
            ribBtnOpen = new Fluent.Button();
            ribBtnOpen.Click += OpenCaptureFile;
            btnSaveDoc = new Fluent.SplitButton();
            // A SplitButton raises Click from its main part. The "save as" item inside its
            // drop-down has its own Click, wired just below.
            btnSaveDoc.Click += SaveCaptureFile;
            btnSaveAsDoc = new Fluent.MenuItem();
            btnSaveAsDoc.Click += SaveCaptureFileIfAny;
            sep = new System.Windows.Controls.Separator();
            ribBtnClearPackets = new Fluent.Button();
            ribBtnClearPackets.Click += OnClearClick;
            ribExportPacketGroup = new Fluent.DropDownButton();
            ribExportSingelPacket = new Fluent.MenuItem();
            ribExportSingelPacket.Click += OnSaveCurrentPacket;
            ribExportTCP = new Fluent.MenuItem();
            // The three connection-export items map to numbered handlers. TCP uses
            // SaveConnectionsOfType1, ICMP uses SaveConnectionsOfType2 and ARP uses
            // SaveConnectionsOfType3. Changing this mapping changes which connections each menu
            // item exports.
            ribExportTCP.Click += SaveConnectionsOfType1;
            ribExportICMP = new Fluent.MenuItem();
            ribExportICMP.Click += SaveConnectionsOfType2;
            ribExportARP = new Fluent.MenuItem();
            ribExportARP.Click += SaveConnectionsOfType3;
            ribExportInfoGroup = new Fluent.DropDownButton();
            WatermarkGallery = new Fluent.Gallery();
            PacketFilterAll = new Fluent.GalleryGroupFilter();
            ribExportListPdf = new Fluent.Button();
            // The list-export buttons go to tab-selection handlers. PDF selects the third tab,
            // HTML the first and text the second.
            ribExportListPdf.Click += SelectThirdTab;
            ribExportListHTML = new Fluent.Button();
            ribExportListHTML.Click += SelectFirstTab;
            ribExportListTxt = new Fluent.Button();
            ribExportListTxt.Click += SelectSecondTab;
            ribExportPPdf = new Fluent.Button();
            // These three buttons export the protocol tree. Each format has its own handler.
            ribExportPPdf.Click += ExportTreePdf;
            ribExportPHTML = new Fluent.Button();
            ribExportPHTML.Click += ExportTreeHtml;
            ribExportPtxt = new Fluent.Button();
            ribExportPtxt.Click += ExportTreeHeaderInfo;
            // The device list, filter box and capture-mode toggle get no event handlers here.
            cbxDeviceList = new Fluent.ComboBox();
            cbxFilter = new Fluent.ComboBox();
            chkCaptureModel = new Fluent.ToggleButton();
            btnFilter = new Fluent.SplitButton();
            btnFilter.Click += OnFilterDialogClick;
            btnClearFilter = new Fluent.Button();
            btnClearFilter.Click += OnFilterClearClick;
            btnStartCapture = new Fluent.Button();
            // Start, pause, stop and restart each have a separate handler. Any rule about which of
            // them may run in which capture state has to live in those handlers.
            btnStartCapture.Click += OnStartClick;
            btnPauseCapture = new Fluent.Button();
            btnPauseCapture.Click += OnPauseClick;
            btnStopCapture = new Fluent.Button();
            btnStopCapture.Click += OnStopClick;
            btnReStartCapture = new Fluent.Button();
            btnReStartCapture.Click += OnRestartClick;
            btnProcessCapture = new Fluent.Button();
            btnProcessCapture.Click += OnProcessFilterClick;
            btnNetDevice = new Fluent.Button();
            btnNetDevice.Click += OnDeviceClick;
            btnRemoteDevice = new Fluent.Button();
            btnRemoteDevice.Click += OnRemoteClick;
            btnStartPayloadData = new Fluent.SplitButton();
            // The split button's main part opens the payload view, and its menu item opens the
            // raw-data view. The same pair is wired on the Analyse tab's split button below.
            btnStartPayloadData.Click += ShowPayloadView;
            BtnRawData1 = new Fluent.MenuItem();
            BtnRawData1.Click += ShowRawDataView;
            btnStartHttpPayload = new Fluent.Button();
            btnStartHttpPayload.Click += ShowHttpPayload;
            ribBtnTcpSeq = new Fluent.Button();
            ribBtnTcpSeq.Click += ShowTcpSequence;
            btnMStatus = new Fluent.Button();
            // These five statistics buttons are repeated on the Stream tab with the same five
            // handlers. ShowStatisticsPage is also used by btnStatus on the Analyse tab.
            btnMStatus.Click += ShowStatisticsPage;
            btnMainReport = new Fluent.Button();
            btnMainReport.Click += ShowStatisticsMainPage;
            btnMatrix = new Fluent.Button();
            btnMatrix.Click += ShowStatisticsMatrixPage;
            btnTcpUdpReport = new Fluent.Button();
            btnTcpUdpReport.Click += ShowStatisticsTcpUdpPage;
            btnARPReport = new Fluent.Button();
            btnARPReport.Click += ShowStatisticsArpPage;

            // 分析
            RibTabAnalyise = new Fluent.RibbonTabItem();
            ribGrpNormalAnalysis = new Fluent.RibbonGroupBox();
            ribBtnPayloadData = new Fluent.SplitButton();
            ribBtnPayloadData.Click += ShowPayloadView;
            BtnRawData2 = new Fluent.MenuItem();
            BtnRawData2.Click += ShowRawDataView;
            btnHttpAls = new Fluent.Button();
            btnHttpAls.Click += ShowHttpPayload;
            ribBtnTcpSeq1 = new Fluent.Button();
            ribBtnTcpSeq1.Click += ShowTcpSequence;
            gropMarkList = new Fluent.InRibbonGallery();
            ribMarkRed = new Fluent.Button();
            // The mark buttons each call their own handler: red, green, purple (for ribMarkBlue)
            // and slate gray (for ribMarkGary). ribMarkClear calls ResetRowStyles. The handler,
            // not the field name, sets the colour.
            ribMarkRed.Click += OnMarkRedClick;
            ribMarkGreen = new Fluent.Button();
            ribMarkGreen.Click += OnMarkGreenClick;
            ribMarkBlue = new Fluent.Button();
            ribMarkBlue.Click += OnMarkPurpleClick;
            ribMarkGary = new Fluent.Button();
            ribMarkGary.Click += OnMarkSlateGrayClick;
            ribMarkClear = new Fluent.Button();
            ribMarkClear.Click += ResetRowStyles;
            btnAscii1 = new Fluent.ToggleButton();
            // The six encoding toggles here and the six status-bar encoding menu items below all
            // share OnEncodingClick. That makes twelve senders for one handler, so any choice of
            // encoding has to be worked out from the sender argument.
            btnAscii1.Click += OnEncodingClick;
            btnUtf81 = new Fluent.ToggleButton();
            btnUtf81.Click += OnEncodingClick;
            btnUtf8_nbom1 = new Fluent.ToggleButton();
            btnUtf8_nbom1.Click += OnEncodingClick;
            btnGb23121 = new Fluent.ToggleButton();
            btnGb23121.Click += OnEncodingClick;
            btnBig51 = new Fluent.ToggleButton();
            btnBig51.Click += OnEncodingClick;
            btnUnicode1 = new Fluent.ToggleButton();
            btnUnicode1.Click += OnEncodingClick;
            txtFindPacket = new Fluent.ComboBox();
            // OnFindKeyDown is attached to KeyUp. It runs when a key is released in the find box,
            // once for each keystroke.
            txtFindPacket.KeyUp += OnFindKeyDown;
            tBtnId = new Fluent.ToggleButton();
            tBtnPrl = new Fluent.ToggleButton();
            tBtnAddr = new Fluent.ToggleButton();
            tBtnPort = new Fluent.ToggleButton();
            tBtnKeys = new Fluent.ToggleButton();
            btnFindPacket = new Fluent.Button();
            // btnFindPacket uses OnFindButtonClick, and btnPacketQuery further down uses a
            // different handler, OnFindClick.
            btnFindPacket.Click += OnFindButtonClick;
            btnFirstPacket = new Fluent.Button();
            // First, previous, next and last each have their own navigation handler.
            btnFirstPacket.Click += OnFirstPacketClick;
            btnPrevPacket = new Fluent.Button();
            btnPrevPacket.Click += OnPreviousPacketClick;
            btnNextPacket = new Fluent.Button();
            btnNextPacket.Click += OnNextPacketClick;
            btnLastPacket = new Fluent.Button();
            btnLastPacket.Click += OnLastPacketClick;
            btnStatus = new Fluent.Button();
            btnStatus.Click += ShowStatisticsPage;
            btnPacketQuery = new Fluent.Button();
            btnPacketQuery.Click += OnFindClick;

            // 数据
            RibTabData = new Fluent.RibbonTabItem();
            btnShowCovrt = new Fluent.Button();
            // Show, hide and clear for the conversion output each have a separate handler.
            btnShowCovrt.Click += OnShowConvertClick;
            btnHideCovrt = new Fluent.Button();
            btnHideCovrt.Click += OnHideConvertClick;
            btnClearCovrt = new Fluent.Button();
            btnClearCovrt.Click += OnClearOutputClick;
            ByteToIPv4Button = new Fluent.Button();
            // These conversion buttons share their handlers with the matching hex context-menu
            // items wired below. The LI, LU, HI and HU suffixes map to little-endian signed,
            // little-endian unsigned, big-endian signed and big-endian unsigned handlers. A change
            // to a handler affects both the ribbon and the menu.
            ByteToIPv4Button.Click += OnConvertIPAddressClick;
            ribBtnByteToString = new Fluent.Button();
            ribBtnByteToString.Click += OnConvertStringClick;
            ribBtnBinanyToString = new Fluent.Button();
            ribBtnBinanyToString.Click += OnConvertBinaryStringClick;
            ribBtnByteToNumberLI = new Fluent.Button();
            ribBtnByteToNumberLI.Click += OnConvertLittleSignedClick;
            ribBtnByteToNumberLU = new Fluent.Button();
            ribBtnByteToNumberLU.Click += OnConvertLittleUnsignedClick;
            ribBtnByteToNumberHI = new Fluent.Button();
            ribBtnByteToNumberHI.Click += OnConvertBigSignedClick;
            ribBtnByteToNumberHU = new Fluent.Button();
            ribBtnByteToNumberHU.Click += OnConvertBigUnsignedClick;
            ribMangoScriptDroplist = new Fluent.DropDownButton();
            ribCvrtList = new Fluent.DropDownButton();
            ConvertPositionBox = new Fluent.TextBox();
            txtCvrtModel = new Fluent.TextBox();
            btnCvrtPst = new Fluent.Button();
            // The conversion-position button is wired to OnConvertNextClick. The two text boxes
            // around it get no handlers here.
            btnCvrtPst.Click += OnConvertNextClick;
            ribBtnCopyRawData = new Fluent.Button();
            // Copy buttons map to handlers by what they copy, not by field name. ribBtnCopyRawData
            // uses OnCopyBytesClick and ribBtnCopyStr uses OnCopyRawDataClick. The hex menu uses
            // the same three handlers.
            ribBtnCopyRawData.Click += OnCopyBytesClick;
            ribBtnCopyCode = new Fluent.Button();
            ribBtnCopyCode.Click += OnCopyCodeClick;
            ribBtnCopyStr = new Fluent.Button();
            ribBtnCopyStr.Click += OnCopyRawDataClick;
            ribBtnBytesSave = new Fluent.Button();
            ribBtnBytesSave.Click += OnSaveBytesClick;
            btnDataPstRefresh = new Fluent.Button();
            // The data-position controls have refresh, apply and clear handlers. Clear is the menu
            // item inside the apply split button.
            btnDataPstRefresh.Click += UpdateDataPosition;
            txtDataPstValue = new Fluent.TextBox();
            txtDataPst = new Fluent.TextBox();
            btnDataPstApply = new Fluent.SplitButton();
            btnDataPstApply.Click += OnApplyDataPositionClick;
            btnDataPstClear = new Fluent.MenuItem();
            btnDataPstClear.Click += OnClearDataPositionClick;

            // 工具
            RibTabTools = new Fluent.RibbonTabItem();
            btnCvrManager = new Fluent.Button();
            // Each tools button opens its own window or folder. btnMangoScript goes to
            // OpenStartupFolder and btnBuildPackage goes to OpenExTools.
            btnCvrManager.Click += ShowConverterOptions;
            btnIpPostion = new Fluent.Button();
            btnIpPostion.Click += OpenIpPositionWindow;
            btnMangoScript = new Fluent.Button();
            btnMangoScript.Click += OpenStartupFolder;
            ribToolsGroupEx = new Fluent.RibbonGroupBox();
            btnPluginsManager = new Fluent.Button();
            btnPluginsManager.Click += OpenPluginsEditor;
            btnConsole = new Fluent.Button();
            btnConsole.Click += OpenExtensionsOutput;
            btnBuildPackage = new Fluent.Button();
            btnBuildPackage.Click += OpenExTools;

            // 设置
            RibTabConfig = new Fluent.RibbonTabItem();
            btnAppPortAdd = new Fluent.Button();
            btnAppPortAdd.Click += OpenPortEditor;
            btnFileRecConnfig = new Fluent.Button();
            btnFileRecConnfig.Click += OpenDataRecognitionManager;
            btnProLangCn = new Fluent.ToggleButton();
            // Both language toggles share LanguageToggled, so the handler has to tell the Chinese
            // and English buttons apart by sender.
            btnProLangCn.Click += LanguageToggled;
            btnProLangEn = new Fluent.ToggleButton();
            btnProLangEn.Click += LanguageToggled;
            btnLanguageSetting = new Fluent.Button();
            btnLanguageSetting.Click += OpenLanguageManager;
            btnScrolEnd = new Fluent.ToggleButton();
            // Each of these option toggles has its own handler. The light and dark theme toggles
            // use separate handlers, not a shared one.
            btnScrolEnd.Click += ScrollEndToggled;
            btnTopmost = new Fluent.ToggleButton();
            btnTopmost.Click += TopmostToggled;
            btnLocation = new Fluent.ToggleButton();
            btnLocation.Click += LocationToggled;
            btnThemeLight = new Fluent.ToggleButton();
            btnThemeLight.Click += SetLightTheme;
            btnThemeDark = new Fluent.ToggleButton();
            btnThemeDark.Click += SetDarkTheme;
            btnPayloadModel = new Fluent.Button();
            btnPayloadModel.Click += ToggleDefaultConvert;
            btnIncludeHost = new Fluent.ToggleButton();
            btnIncludeHost.Click += IncludeHostToggled;
            btnShowPayloadWindow = new Fluent.ToggleButton();
            btnShowPayloadWindow.Click += TogglePayloadWindow;
            btnPlugsDisable = new Fluent.ToggleButton();
            btnPlugsDisable.Click += PlugsDisableToggled;
            btnDebug = new Fluent.ToggleButton();
            btnDebug.Click += DebugToggled;

            // 关于
            RibTabAbout = new Fluent.RibbonTabItem();
            btnHomePage = new Fluent.Button();
            // The About tab's buttons each map to one handler that opens a page or window.
            btnHomePage.Click += OpenHomePage;
            btnHelp = new Fluent.Button();
            btnHelp.Click += OpenHelpPage;
            btnBuy = new Fluent.Button();
            btnBuy.Click += OpenDonatePage;
            btnFeedback = new Fluent.Button();
            btnFeedback.Click += OpenFeedbackWindow;
            btnUpdate = new Fluent.Button();
            btnUpdate.Click += OpenUpdatePage;
            btnAbout = new Fluent.Button();
            btnAbout.Click += OpenAboutWindow;

            // Payload数据
            ribTabPayload = new Fluent.RibbonTabItem();
            BtnPayloadAll = new Fluent.SplitButton();
            // The Payload tab uses the Load* handlers for payload, raw data, HTTP payload and TCP
            // sequence. The Start and Analyse tabs use the Show* handlers for the same four views.
            BtnPayloadAll.Click += LoadTcpUdpPayload;
            BtnRawData = new Fluent.MenuItem();
            BtnRawData.Click += LoadTcpUdpRawData;
            ribBtnHttpPayload = new Fluent.Button();
            ribBtnHttpPayload.Click += LoadHttpPayload;
            ribBtnTcpSeq2 = new Fluent.Button();
            ribBtnTcpSeq2.Click += LoadTcpSequence;
            btnTxtCopy = new Fluent.Button();
            // Copy, and the three zoom sizes (max, normal, min), each have a separate handler.
            btnTxtCopy.Click += CopyPayload;
            btnTxtFontMax = new Fluent.Button();
            btnTxtFontMax.Click += ZoomPayloadMax;
            btnTxtFontNormal = new Fluent.Button();
            btnTxtFontNormal.Click += ZoomPayloadNormal;
            btnTxtFontMin = new Fluent.Button();
            btnTxtFontMin.Click += ZoomPayloadMin;
            btnConvertTo = new Fluent.Button();
            btnConvertTo.Click += ConvertPayload;
            btnBase64Ecode = new Fluent.Button();
            // Sixteen encode, decode, format and checksum controls, from btnBase64Ecode through
            // btnNOHTMLFormat, share InsertPayloadTemplate. That includes the Base64 decode split
            // button and its bytes item. The handler has to work out from the sender which
            // operation to insert.
            btnBase64Ecode.Click += InsertPayloadTemplate;
            btnBase64Dcode = new Fluent.SplitButton();
            btnBase64Dcode.Click += InsertPayloadTemplate;
            btnBase64Dcodebytes = new Fluent.MenuItem();
            btnBase64Dcodebytes.Click += InsertPayloadTemplate;
            btnQPEcode = new Fluent.Button();
            btnQPEcode.Click += InsertPayloadTemplate;
            btnQPDcode = new Fluent.Button();
            btnQPDcode.Click += InsertPayloadTemplate;
            btnUrlEcode = new Fluent.Button();
            btnUrlEcode.Click += InsertPayloadTemplate;
            btnUrlDcode = new Fluent.Button();
            btnUrlDcode.Click += InsertPayloadTemplate;
            btnHTMLEcode = new Fluent.Button();
            btnHTMLEcode.Click += InsertPayloadTemplate;
            btnHTMLDcode = new Fluent.Button();
            btnHTMLDcode.Click += InsertPayloadTemplate;
            btnMd5Sha1Dcode = new Fluent.Button();
            btnMd5Sha1Dcode.Click += InsertPayloadTemplate;
            btnJsonFormat = new Fluent.Button();
            btnJsonFormat.Click += InsertPayloadTemplate;
            btnXMLFormat = new Fluent.Button();
            btnXMLFormat.Click += InsertPayloadTemplate;
            btnHTMLFormat = new Fluent.Button();
            btnHTMLFormat.Click += InsertPayloadTemplate;
            btnCrc32 = new Fluent.Button();
            btnCrc32.Click += InsertPayloadTemplate;
            btnCookie = new Fluent.Button();
            btnCookie.Click += InsertPayloadTemplate;
            btnNOHTMLFormat = new Fluent.Button();
            btnNOHTMLFormat.Click += InsertPayloadTemplate;
            btnPrevHTML = new Fluent.Button();
            // Previewing the selected HTML and opening payload search use their own handlers.
            btnPrevHTML.Click += ShowSelectedHtml;
            btnPayloadQuery = new Fluent.Button();
            btnPayloadQuery.Click += ShowPayloadFind;
            ribBtnPayloadBack = new Fluent.Button();
            // The back buttons on the Payload and Stream tabs call HidePayloadView and
            // HideStatisticsView, which leave those views.
            ribBtnPayloadBack.Click += HidePayloadView;

            // Stream 动作
            ribTabStream = new Fluent.RibbonTabItem();
            btnStreamRefash = new Fluent.Button();
            // The refresh, PDF and print buttons use RefreshStatistics, CaptureStatisticsPages and
            // ExportStatisticsPdf. Note that btnStreamPrint is wired to the PDF export handler.
            btnStreamRefash.Click += RefreshStatistics;
            btnStreamPDF = new Fluent.Button();
            btnStreamPDF.Click += CaptureStatisticsPages;
            btnStreamPrint = new Fluent.Button();
            btnStreamPrint.Click += ExportStatisticsPdf;
            btnMStatus1 = new Fluent.Button();
            btnMStatus1.Click += ShowStatisticsPage;
            btnMainReport1 = new Fluent.Button();
            btnMainReport1.Click += ShowStatisticsMainPage;
            btnMatrix1 = new Fluent.Button();
            btnMatrix1.Click += ShowStatisticsMatrixPage;
            btnTcpUdpReport1 = new Fluent.Button();
            btnTcpUdpReport1.Click += ShowStatisticsTcpUdpPage;
            btnARPReport1 = new Fluent.Button();
            btnARPReport1.Click += ShowStatisticsArpPage;
            btnShowCoverPage = new Fluent.ToggleButton();
            // The cover-page and header/footer toggles each have a handler for their own option.
            btnShowCoverPage.Click += ToggleCoverPage;
            btnShowPageHeadTial = new Fluent.ToggleButton();
            btnShowPageHeadTial.Click += ToggleHeadFoot;
            btnStreamBack = new Fluent.Button();
            btnStreamBack.Click += HideStatisticsView;
            // These two contextual groups are linked to the Payload and Stream tabs in the
            // composition block.
            ribCtxPayload = new Fluent.RibbonContextualTabGroup();
            ribCtxStream = new Fluent.RibbonContextualTabGroup();

            // 主体区域
            grdFrame = new System.Windows.Controls.Grid();
            grdMain = new System.Windows.Controls.Grid();
            // WindowsFormsHost lets a WinForms control sit inside the WPF layout. The WinForms
            // DataGridView created next becomes its Child further down.
            host_Grid = new System.Windows.Forms.Integration.WindowsFormsHost();
            PacketGrid = new System.Windows.Forms.DataGridView();
            grd_slip1 = new System.Windows.Controls.GridSplitter();
            // The splitters and the WinForms TreeView are created here but not put into the grids
            // in this method.
            ConnectionTree = new System.Windows.Forms.TreeView();
            grd_slip2 = new System.Windows.Controls.GridSplitter();
            hexProtocol = new CtrHexEditor();
            menuHex = new System.Windows.Controls.ContextMenu();
            // The hex context menu is a WPF ContextMenu, and the hex editor's opening event is
            // hooked before the items are added below. The handler can adjust which items are
            // enabled each time the menu opens.
            hexProtocol.ContextMenuOpening += OnHexMenuOpening;
            // The hex menu items reuse the copy and convert handlers from the Data tab's ribbon
            // buttons, so the menu and the ribbon run the same code.
            menuHexCopyBytes = new System.Windows.Controls.MenuItem();
            menuHexCopyBytes.Click += OnCopyBytesClick;
            menuHexCopyRaw = new System.Windows.Controls.MenuItem();
            menuHexCopyRaw.Click += OnCopyRawDataClick;
            menuHexCopyCode = new System.Windows.Controls.MenuItem();
            menuHexCopyCode.Click += OnCopyCodeClick;
            menuHexToIPv4 = new System.Windows.Controls.MenuItem();
            menuHexToIPv4.Click += OnConvertIPAddressClick;
            menuHexToNumberLI = new System.Windows.Controls.MenuItem();
            menuHexToNumberLI.Click += OnConvertLittleSignedClick;
            menuHexToNumberLU = new System.Windows.Controls.MenuItem();
            menuHexToNumberLU.Click += OnConvertLittleUnsignedClick;
            menuHexToNumberHI = new System.Windows.Controls.MenuItem();
            menuHexToNumberHI.Click += OnConvertBigSignedClick;
            menuHexToNumberHU = new System.Windows.Controls.MenuItem();
            menuHexToNumberHU.Click += OnConvertBigUnsignedClick;
            menuHexToString = new System.Windows.Controls.MenuItem();
            menuHexToString.Click += OnConvertStringClick;
            // The payload and statistics controls are created here for the payload and statistics
            // views.
            ctrPayloadData = new CtrPayloadData();
            ctrWebStatisctics = new CtrStatisticsPage();

            // 状态栏
            LabStatus = new System.Windows.Controls.TextBlock();
            prgBar = new Fluent.StatusBarItem();
            prgProcess = new System.Windows.Controls.ProgressBar();
            btnCancelOpenFile = new System.Windows.Controls.Button();
            // The status bar's cancel, view-reset and encode buttons each have their own handler.
            // menuEncode is created here to hold the encoding items.
            btnCancelOpenFile.Click += CancelOpenFile;
            panelSwitch = new Fluent.StatusBarItem();
            btnStatusSwtichMain = new System.Windows.Controls.Button();
            btnStatusSwtichMain.Click += OnViewReset;
            btnStatusEnode = new System.Windows.Controls.Button();
            btnStatusEnode.Click += OnEncodeButtonClick;
            menuEncode = new System.Windows.Controls.ContextMenu();
            btnAscii = new System.Windows.Controls.MenuItem();
            btnAscii.Click += OnEncodingClick;
            btnUtf8 = new System.Windows.Controls.MenuItem();
            btnUtf8.Click += OnEncodingClick;
            btnUtf8_nbom = new System.Windows.Controls.MenuItem();
            btnUtf8_nbom.Click += OnEncodingClick;
            btnGb2312 = new System.Windows.Controls.MenuItem();
            btnGb2312.Click += OnEncodingClick;
            btnBig5 = new System.Windows.Controls.MenuItem();
            btnBig5.Click += OnEncodingClick;
            btnUnicode = new System.Windows.Controls.MenuItem();
            btnUnicode.Click += OnEncodingClick;
            LabCurrIndex = new System.Windows.Controls.TextBlock();
            LabTotalCount = new System.Windows.Controls.TextBlock();

            // 组合
            ribbonToolbar.Tabs.Add(RibTabStart);
            // Tabs appear in the order they are added: Start, Analyse, Data, Tools, Config and
            // About, then the two contextual tabs, Payload and Stream.
            ribbonToolbar.Tabs.Add(RibTabAnalyise);
            ribbonToolbar.Tabs.Add(RibTabData);
            ribbonToolbar.Tabs.Add(RibTabTools);
            ribbonToolbar.Tabs.Add(RibTabConfig);
            ribbonToolbar.Tabs.Add(RibTabAbout);
            ribbonToolbar.Tabs.Add(ribTabPayload);
            ribbonToolbar.Tabs.Add(ribTabStream);
            ribbonToolbar.ContextualGroups.Add(ribCtxPayload);
            ribbonToolbar.ContextualGroups.Add(ribCtxStream);
            // Setting Group makes the Payload and Stream tabs contextual. Fluent.Ribbon shows them
            // under their group's header and ties their visibility to that group.
            ribTabPayload.Group = ribCtxPayload;
            ribTabStream.Group = ribCtxStream;
            // In this method, each of these three tabs gets one group box.
            RibTabStart.Groups.Add(ribGrpDataPacket);
            RibTabAnalyise.Groups.Add(ribGrpNormalAnalysis);
            RibTabTools.Groups.Add(ribToolsGroupEx);

            // Each split or drop-down button gets its menu items here. Their Click handlers were
            // attached when they were created, so they work as soon as the items are added.
            btnSaveDoc.Items.Add(btnSaveAsDoc);
            ribExportPacketGroup.Items.Add(ribExportSingelPacket);
            ribExportPacketGroup.Items.Add(ribExportTCP);
            ribExportPacketGroup.Items.Add(ribExportICMP);
            ribExportPacketGroup.Items.Add(ribExportARP);
            btnStartPayloadData.Items.Add(BtnRawData1);
            ribBtnPayloadData.Items.Add(BtnRawData2);
            BtnPayloadAll.Items.Add(BtnRawData);
            btnBase64Dcode.Items.Add(btnBase64Dcodebytes);
            btnDataPstApply.Items.Add(btnDataPstClear);

            // A WindowsFormsHost holds a single Child. Assigning PacketGrid puts the DataGridView
            // into the WPF tree through the host.
            host_Grid.Child = PacketGrid;

            // The menu is attached before its items are added. The ContextMenuOpening handler was
            // hooked earlier and is raised whenever the menu is about to open.
            hexProtocol.ContextMenu = menuHex;
            menuHex.Items.Add(menuHexCopyBytes);
            menuHex.Items.Add(menuHexCopyRaw);
            menuHex.Items.Add(menuHexCopyCode);
            menuHex.Items.Add(menuHexToIPv4);
            menuHex.Items.Add(menuHexToNumberLI);
            menuHex.Items.Add(menuHexToNumberLU);
            menuHex.Items.Add(menuHexToNumberHI);
            menuHex.Items.Add(menuHexToNumberHU);
            menuHex.Items.Add(menuHexToString);

            // The six encoding items go into menuEncode in this order. All of them call
            // OnEncodingClick.
            menuEncode.Items.Add(btnAscii);
            menuEncode.Items.Add(btnUtf8);
            menuEncode.Items.Add(btnUtf8_nbom);
            menuEncode.Items.Add(btnGb2312);
            menuEncode.Items.Add(btnBig5);
            menuEncode.Items.Add(btnUnicode);
        }
    }
}
