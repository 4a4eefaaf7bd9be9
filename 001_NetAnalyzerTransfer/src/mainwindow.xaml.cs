/*
 * Main ribbon window that passes most ribbon, menu and keyboard commands on to the ctrLoadPay
 * control, and keeps the window title and the recent-project list in step. The constructor sets
 * the title, the about info and the theme colors. The Loaded handler fills the mango-script
 * buttons and menu, the recent-file list, the convert buttons and the encoding toggles, and then
 * opens PJTPath if App set it. Opening another project, and closing the window, first ask whether
 * to save unsaved work; when SaveProject returns false, the action stops. The chosen encoding
 * lives in the shared Unitls.Config.Common.EncodingStr and is mirrored into the toggles and the
 * status-bar button.
 */
using Fluent;
using NetAnalyzer.Components.Com;
using NetAnalyzer.Components.EvalRun;
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace NetAnalyzer.Transfer
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        public Visibility IsFunctionVisibility { get; set; } = Visibility.Collapsed;

        public MainWindow()
        {
            InitializeComponent();
            Title = Config.Title;
            // The about panel gets the same title as the window and the bitmap built from
            // IconUrl.Icon.
            ctrAbout.SetInfo(new BitmapImage(IconUrl.Icon), Config.Title, "0.9.0.0");
            // Gives ctrLoadPay a reference to this window through its Host property.
            ctrLoadPay.Host = this;
            // Theme colors come from the shared NetAnalyzer.Unitls.Config.Theme, so the theme must
            // already be chosen; App.OnStartup calls SetTheme before it creates this window.
            ChangeTheme();
        }

        /// <summary>
        /// Applies theme brushes once, to these three controls only. Menu items built later in
        /// LoadMangoscript set their own theme colors when they are created.
        /// </summary>
        private void ChangeTheme()
        {
            txt_postion.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            txt_postion.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
            lstFileList.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround);
        }

        /// <summary>
        /// Set by App from the first command-line argument before the window is shown. It is read
        /// only once, in the Loaded handler; the internal setter keeps it read-only outside the
        /// assembly.
        /// </summary>
        public string PJTPath
        {
            get;
            internal set;
        }

        /// <summary>
        /// The order matters. The script items are added to the HexHost context menu, and the
        /// recent list, convert buttons and encoding toggles are filled, all before PJTPath is
        /// opened, so the UI is complete when a file appears.
        /// </summary>
        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadMangoscript();
            LoadPjtLst();
            IniteConvertFunlst();
            SetEncodeUI();
            if (!string.IsNullOrEmpty(this.PJTPath))
            {
                // Path.GetExtension keeps the dot and the case: "a.data" gives ".data" and is
                // loaded as a raw file, while "a.DATA" gives ".DATA" and falls through to the
                // project branch.
                string ext = Path.GetExtension(PJTPath);
                if (ext == ".tmp" || ext == ".data")
                {
                    ctrLoadPay.LoadFile(this.PJTPath);
                }
                else
                {
                    ctrLoadPay.OpenProjectByFilePath(this.PJTPath);
                    // Only the project branch updates the title; opening a .tmp or .data file
                    // leaves the title as it was.
                    Title = Config.Title + " " + ctrLoadPay.CurrProjectFilePath;
                }

            }
        }

        /// <summary>
        /// Yes saves before closing. Cancel, or cancelling the save dialog, keeps the window open
        /// and also skips writing the recent-file list. Any other answer closes without saving the
        /// project.
        /// </summary>
        private void RibbonWindow_Closing(object sender, CancelEventArgs e)
        {
            // A saved project skips the prompt and goes straight to writing the recent-file list.
            if (!ctrLoadPay.IsSaved)
            {
                NDialogResult res = NMessageBox.Show(this, "当前方案未保存，是否需要保存？", "提示", NMessageButton.YesNoCancel);
                if (res == NDialogResult.Yes)
                {
                    if (!ctrLoadPay.SaveProject())
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                else if (res == NDialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
            // 保存方案文件列表
            PjtFileManager.SaveFileList();
        }

        /// <summary>
        /// Every file in MangoScriptDir gets two entries headed with its file name: a Middle-size
        /// button in ribMangoScriptDroplist, and a menu item placed under the last item of the
        /// HexHost context menu. Both route to Btn_Click. Directory.GetFiles throws if the
        /// directory is missing, and that exception leaves the Loaded handler before the later
        /// steps run.
        /// </summary>
        private void LoadMangoscript()
        {
            string[] strfiles = Directory.GetFiles(NetAnalyzer.Unitls.Config.MangoScriptDir);
            foreach (string str in strfiles)
            {
                Fluent.Button btn = new Fluent.Button();
                btn.SizeDefinition = new RibbonControlSizeDefinition("Middle");
                btn.Header = Path.GetFileName(str); 
                btn.Width= 150;
                btn.Icon = new BitmapImage(IconUrl.MangoIconURL);
                btn.Click += new RoutedEventHandler(Btn_Click);
                ribMangoScriptDroplist.Items.Add(btn);

                //popmenu
                System.Windows.Controls.MenuItem menu = new System.Windows.Controls.MenuItem();
                menu.BorderThickness = new Thickness(0);
                menu.Header = Path.GetFileName(str);
                menu.Icon = new BitmapImage(IconUrl.MangoIconURL);
                menu.Click += new RoutedEventHandler(Btn_Click);
                menu.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Background);
                // The border brush uses the background color, so with zero thickness the item
                // shows no separate border.
                menu.BorderBrush = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Background); 
                menu.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Foreground);
                (this.ctrLoadPay.HexHost.ContextMenu.Items[this.ctrLoadPay.HexHost.ContextMenu.Items.Count - 1] as System.Windows.Controls.MenuItem).Items.Add(menu);
            }
        }

        public void LoadPlugs()
        {
          
        }


        private void IniteConvertFunlst()
        {
            // CovertHelper builds the convert buttons into ribTabPayload with one shared icon;
            // every generated button is wired to ConvertClick.
            CovertHelper.InitConvert(ribTabPayload, new BitmapImage(IconUrl.CovertIconURL), new RoutedEventHandler(ConvertClick), "Middle", 2);
        }

        /// <summary>
        /// Only Fluent.Button senders act. The button's Tag goes to DoRunCode through an as-cast,
        /// so a Tag that is not a string arrives as null.
        /// </summary>
        private void ConvertClick(object sender, EventArgs e)
        {
            if (sender is Fluent.Button)
            {
                ctrLoadPay.DoRunCode((sender as Fluent.Button).Tag as string);
            }
        }

        #region ribbon button evnet
        /// <summary>
        /// Uses the same save prompt as RibMenuOpenDA_Click. A listed path that no longer exists is
        /// shown in a tip and removed both from PjtFileManager and from the list box, and no
        /// project is opened.
        /// </summary>
        private void LstFileList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (lstFileList.SelectedItem == null)
            {
                return;
            }
            if (!ctrLoadPay.IsSaved)
            {
                NDialogResult res = NMessageBox.Show(this, "当前方案未保存，是否需要保存？", "提示", NMessageButton.YesNoCancel);

                if (res == NDialogResult.Yes)
                {
                    if (!ctrLoadPay.SaveProject()) return;
                }
                else if (res == NDialogResult.Cancel)
                {
                    return;
                }
            }
            // The selected item's ToString is the path, because LoadPjtLst adds plain strings from
            // PjtFileManager.FileList.
            if (!File.Exists(lstFileList.SelectedItem.ToString()))
            {
                NTips.Show(this, "文件不存在！", 3000);
                // Del reads SelectedItem before Remove takes the item out of the list.
                PjtFileManager.Del(lstFileList.SelectedItem.ToString());
                lstFileList.Items.Remove(lstFileList.SelectedItem);
                return;
            }
            string fileName = lstFileList.SelectedItem.ToString();
            ctrLoadPay.OpenProjectByFilePath(fileName);
            Title = Config.Title + " " + ctrLoadPay.CurrProjectFilePath;
            // Closes the backstage so the opened project is shown.
            ribBackStage.IsOpen = false;
        }

        /// <summary>
        /// Also reached through Ctrl+O in RibbonWindow_PreviewKeyDown.
        /// </summary>
        private void RibMenuOpenDA_Click(object sender, RoutedEventArgs e)
        {
            if (!ctrLoadPay.IsSaved)
            {
                NDialogResult res = NMessageBox.Show(this, "当前方案未保存，是否需要保存？", "提示", NMessageButton.YesNoCancel);

                if (res == NDialogResult.Yes)
                {
                    if (!ctrLoadPay.SaveProject()) return;
                }
                else if (res == NDialogResult.Cancel)
                {
                    return;
                }
            }
            ctrLoadPay.OpenProject();
            // The title is rewritten even if no project was chosen, using whatever
            // CurrProjectFilePath holds afterwards.
            Title = Config.Title + " " + ctrLoadPay.CurrProjectFilePath;
        }

        /// <summary>
        /// Also reached through Ctrl+S. The result of SaveProject is ignored, and the title always
        /// shows the CurrProjectFilePath that holds afterwards.
        /// </summary>
        private void RibMenuSavd_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.SaveProject();
            Title = Config.Title + " " + ctrLoadPay.CurrProjectFilePath;
        }

        private void RibMenuSaveAs_Click(object sender, RoutedEventArgs e)
        {
            // Unlike RibMenuSavd_Click, this leaves the title unchanged.
            ctrLoadPay.SaveProjectAsNew();
        }

        /// <summary>
        /// Copies the recent paths once, when the window loads; projects opened later are not added
        /// to the list box here.
        /// </summary>
        private void LoadPjtLst()
        {
            foreach (string str in PjtFileManager.FileList)
            {
                lstFileList.Items.Add(str);
            }
        }


        private void BtnUndo_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.Undo();
        }

        private void BtnRedo_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.Redo();
        }

        //添加数据列
        private void RibBtnAddPre_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.AddBefore();
        }

        private void RibBtnAddNxt_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.AddAfter();
        }

        private void BtnIniteLst_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.Clear();
        }

        private void BtnFind_Click(object sender, RoutedEventArgs e)
        {
        }

        private void RibBtnInsertPre_Click(object sender, RoutedEventArgs e)
        {
            // This button runs SplitData, not an insert-before call.
            ctrLoadPay.SplitData();
        }

        private void RibBtnInsertNxt_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.InsertAfter();
        }

        private void BtnDoInsert_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // int.Parse throws on empty or non-numeric text, and on values outside the Int32
                // range such as "3000000000". Those messages, and any exception from
                // InsertByCount, are shown as a tip instead of escaping the handler.
                int count = int.Parse(txt_postion.Text);
                ctrLoadPay.InsertByCount(count);
            }
            catch (Exception ex)
            {
                NTips.Show(this, ex.Message, 3000);
            }
        }

        private void RibBtnMergePre_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.MergePrev();
        }

        private void RibBtnIMergeNxt_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.MergeNext();
        }

        private void BtnDeleteItem_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.Delete();
        }

        private void btnFixData_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.UpdateData();
        }

        private void BtnFixDataLoad_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.LoadData();
        }

        private void BtnAnaFileOpen_Click(object sender, RoutedEventArgs e)
        {
            // Called with no argument, unlike the Loaded path, which passes PJTPath.
            ctrLoadPay.LoadFile();
        }

        private void BtnAnaDataLoad_Click(object sender, RoutedEventArgs e)
        {
            // Makes the same call as BtnFixDataLoad_Click.
            ctrLoadPay.LoadData();
        }


        private void BtnLstLine_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.InserSessionLine();
        }

        private void BtnLstText_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.InserText();
        }

        private void RibBtnNormal_Click(object sender, RoutedEventArgs e)
        {
            // Sender and args are passed on unchanged, so the control's handler sees the ribbon
            // button as the sender.
            ctrLoadPay.MeunNormal_Click(sender, e);
        }

        private void RibBtnByteToNumber_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.MeunNUM_Click(sender, e);
        }

        /// <summary>
        /// Shared by every mango-script button and menu item built in LoadMangoscript; the clicked
        /// element is passed on as the sender.
        /// </summary>
        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            ctrLoadPay.Btn_Click(sender, e);
        }

        #endregion


        #region encode

        /// <summary>
        /// Menu items and ribbon toggles both carry the encoding name in Tag. The name is written
        /// to the shared EncodingStr, and SetEncodeUI then syncs every toggle; senders of any other
        /// type are ignored.
        /// </summary>
        private void btnCode_Change(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.MenuItem)
            {
                NetAnalyzer.Unitls.Config.Common.EncodingStr = ((System.Windows.Controls.MenuItem)sender).Tag.ToString();
                SetEncodeUI();
            }
            else if (sender is Fluent.ToggleButton)
            {
                NetAnalyzer.Unitls.Config.Common.EncodingStr = ((Fluent.ToggleButton)sender).Tag.ToString();
                SetEncodeUI();
            }
        }

        private void SetEncodeUI()
        {
            // All six toggles are cleared first, so exactly one is checked when the switch ends.
            btnAscii.IsChecked = btnUtf8.IsChecked = btnUtf8_nbom.IsChecked = btnGb2312.IsChecked
                = btnBig5.IsChecked = btnUnicode.IsChecked = false;
            // Matching ignores case through ToUpper, so "utf-8" checks btnUtf8, and "GBK" checks
            // the button named btnGb2312. An unknown name shows ASCII in the UI but leaves
            // EncodingStr unchanged.
            switch (NetAnalyzer.Unitls.Config.Common.EncodingStr.ToUpper())
            {
                case "ASCII":
                    btnAscii.IsChecked = true;
                    btnStatusEnode.Content = btnAscii.Header;
                    break;
                case "UTF-8":
                    btnUtf8.IsChecked = true;
                    btnStatusEnode.Content = btnUtf8.Header;
                    break;
                case "UTF-8_NBOM":
                    btnUtf8_nbom.IsChecked = true;
                    btnStatusEnode.Content = btnUtf8_nbom.Header;
                    break;
                case "GBK":
                    btnGb2312.IsChecked = true;
                    btnStatusEnode.Content = btnGb2312.Header;
                    break;
                case "BIG5":
                    btnBig5.IsChecked = true;
                    btnStatusEnode.Content = btnBig5.Header;
                    break;
                case "UNICODE":
                    btnUnicode.IsChecked = true;
                    btnStatusEnode.Content = btnUnicode.Header;
                    break;
                default:
                    btnAscii.IsChecked = true;
                    btnStatusEnode.Content = btnAscii.Header;
                    break;
            }
        }

        private void btnStatusEnode_Click(object sender, RoutedEventArgs e)
        {
            // Opens menuEncode as a dropdown directly below the status-bar encoding button.
            menuEncode.PlacementTarget = btnStatusEnode;
            menuEncode.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            menuEncode.IsOpen = true;
        }

        #endregion

        #region 自动化

        private void BtnRunCmd_Click(object sender, RoutedEventArgs e)
        {
            // Each click opens a new modeless window; earlier ones stay open.
            WinCmdEval cmd = new WinCmdEval();
            cmd.Show();
        }

        private void BtnFunRun_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnError_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnUse_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BtnCodeBuild_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion


        private void RibbonWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown runs before the focused child control gets the key. Ctrl is tested
            // with a mask, so Ctrl+Shift+O also opens a project. The event is never marked
            // handled, so the key still reaches the focused control afterwards.
            if (e.Key == Key.O && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                RibMenuOpenDA_Click(sender, e);
                return;
            }
            else if (e.Key == Key.S && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                RibMenuSavd_Click(sender, e);
            }
        }

        private void BtnAddCmd_Click(object sender, RoutedEventArgs e)
        {
            // Like BtnRunCmd_Click, each click opens a separate modeless window.
            WinCmdConfig cmd = new WinCmdConfig();
            cmd.Show();
        }
    }
}
