/*
 * Handles the main window's menu, ribbon and keyboard commands: it opens web pages and modal
 * dialogs, exports the packet grid and writes toggle states into the shared Config.Common
 * settings. Most toggle handlers copy a button's checked state straight into those settings and do
 * nothing else. Switching language runs in a fixed order: ApplyLanguage or SyncLanguageButtons
 * picks a language name, loads the matching XML file into Config.language, and ChangLanuage then
 * passes the new text to the packet tracer and redraws the selected packet. The function keys and
 * Ctrl shortcuts call the same handlers as the buttons, and most of them fire only while the
 * matching button is enabled.
 */
using System;
using System.Linq;
using System.Windows;
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.language;
using NetAnalyzer.Unitls.UI;

namespace NetAnalyzer
{
    /// <summary>
    /// 主窗体
    /// </summary>
    public partial class FrmMain
    {
        //配置与语言（语言文件不存在时用默认文本）
        static ConfigData Common => Config.Common;
        /// <summary>
        /// If Config.language is null, a default LanguageMode is created and written back to
        /// Config.language, so every later read gets that same instance until a language file
        /// replaces it.
        /// </summary>
        static LanguageMode language => Config.language ?? (Config.language = new LanguageMode());

        /// <summary>
        /// 打开主页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenHomePage(object sender, RoutedEventArgs e)
        {
            // The configured address goes straight to Process.Start; any exception it throws is
            // not caught here.
            System.Diagnostics.Process.Start(Config.HostWeb);
        }
        /// <summary>
        /// 打开帮助页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenHelpPage(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(Config.HostWebHelp);
        }
        /// <summary>
        /// 打开捐助页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenDonatePage(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(Config.DonateUrl);
        }
        /// <summary>
        /// 反馈
        /// </summary>
        /// <param name="a"></param>
        /// <param name="e"></param>
        private void OpenFeedbackWindow(object a, RoutedEventArgs e)
        {
            Components.WinFeedback win = new Components.WinFeedback();
            // Owner is set before ShowDialog, so the modal dialog belongs to the main window;
            // ShowDialog blocks until the dialog closes.
            win.Owner = this;
            win.ShowDialog();
        }


        /// <summary>
        /// 检查更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenUpdatePage(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(Config.UpdatePath);
        }

        /// <summary>
        /// 关于
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenAboutWindow(object sender, RoutedEventArgs e)
        {
            WinAbout win = new WinAbout();
            win.Owner = this;
            win.ShowDialog();
        }

        #region//菜单事件

        #region 数据转换

        /// <summary>
        /// 导出数据包列表
        /// </summary>
        /// <param name="index"></param>
        private void ExportPackets(int index)
        {
            // An empty grid stops the export before any exporter is created, and a tip is shown
            // for 3000 ms.
            if (PacketGrid.Rows.Count <= 0)
            {
                NTips.Show(this, language.PkgListCannotNull, 3000);
                return;
            }

            try
            {
                DataExport dt = new DataExport();
                // The index picks the format: 0 is HTML, 1 is CSV and 2 is PDF. For example, an
                // index of 3 falls to the default branch, which shows the unrecognized-type tip
                // and writes nothing.
                switch (index)
                {
                    case 0:
                        dt.GetHtmlPacketList(this.PacketGrid.Rows);
                        break;
                    case 1:
                        dt.GetCSVPacketList(this.PacketGrid.Rows);
                        break;
                    case 2:
                        dt.GetPdfPacketList(this.PacketGrid.Rows);
                        break;
                    default:
                        NTips.Show(this, language.FileTypeCannotRecognize, 3000);
                        break;
                }

            }
            catch (Exception ex)
            {
                // Any exception from an exporter is shown as an error box with its message, and
                // the method then returns normally.
                NMessageBox.Show(this, ex.Message, language.WeException, NMessageButton.Button1,
                    NMesageIcon.Error);
            }
        }

        #endregion

        #endregion

        private void OpenPortEditor(object a, RoutedEventArgs e)
        {
            Components.WinPortEditor win = new Components.WinPortEditor();
            win.Owner = this;
            win.ShowDialog();
        }

        private void OpenDataRecognitionManager(object a, RoutedEventArgs e)
        {
            Components.DataRecognition.WinDataRecManager win = new Components.DataRecognition.WinDataRecManager();
            win.Owner = this;
            win.ShowDialog();
        }

        private void ScrollEndToggled(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so .Value assumes the toggle is two-state; a null
            // value would throw InvalidOperationException.
            Common.IsAutoScrollingEnd = btnScrolEnd.IsChecked.Value;
        }

        private void TopmostToggled(object sender, RoutedEventArgs e)
        {
            // The window's Topmost changes at once, and the same value is also stored in Common.
            base.Topmost = btnTopmost.IsChecked.Value;
            Common.IsTopmost = btnTopmost.IsChecked.Value;
        }

        private void ToggleDefaultConvert(object a, RoutedEventArgs e)
        {
            // This reads no control and just inverts the stored flag, so two clicks restore the
            // first value.
            Common.UseDefaultConvert = !Common.UseDefaultConvert;
        }

        private void IncludeHostToggled(object sender, RoutedEventArgs e)
        {
            Common.IsShowPayloadHost = btnIncludeHost.IsChecked.Value;
        }

        private void LanguageToggled(object sender, RoutedEventArgs e)
        {
            // ApplyLanguage reads btnProLangEn, not the sender, so whichever button raised the
            // event, the result depends only on that button's state.
            ApplyLanguage();
        }

        private void DebugToggled(object sender, RoutedEventArgs e)
        {
            Common.IsDebug = btnDebug.IsChecked.Value;
        }

        private void PlugsDisableToggled(object sender, RoutedEventArgs e)
        {
            Common.PlugsDisable = btnPlugsDisable.IsChecked.Value;
        }

        private void LocationToggled(object sender, RoutedEventArgs e)
        {
            Common.IsShowPostion = btnLocation.IsChecked.Value;
        }

        /// <summary>
        /// 布局-设定颜色
        /// </summary>
        /// <param name="a"></param>
        /// <param name="e"></param>
        private void SetLightTheme(object a, RoutedEventArgs e)
        {
            // Only the stored theme changes here; the open window is not restyled, which is why
            // the tip says a restart is needed.
            Common.ThemeType = ThemeType.White;
            NTips.Show(this, language.WillAfterTakeEffectAfterRestarting, 3000);
        }

        /// <summary>
        /// 布局-设定颜色
        /// </summary>
        /// <param name="a"></param>
        /// <param name="e"></param>
        private void SetDarkTheme(object a, RoutedEventArgs e)
        {
            Common.ThemeType = ThemeType.Black;
            NTips.Show(this, language.WillAfterTakeEffectAfterRestarting, 3000);
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        private void ApplyLanguage()
        {
            // Only a checked English button gives "English"; every other state gives "Chinese",
            // including when both buttons are unchecked.
            if (btnProLangEn.IsChecked.Value)
            {
                Common.LanguageType = "English";
            }
            else
            {
                Common.LanguageType = "Chinese";
            }

            // The path is built by plain concatenation, for example languageDirPath +
            // "English.xml", so the directory path must already end with a separator.
            Config.language = new LanguageManger().GetLanguage(Config.languageDirPath + Common.LanguageType + ".xml");

            // This must come after Config.language is replaced, because ChangLanuage reads that
            // field.
            ChangLanuage();
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        public void ChangLanuage()
        {
            // packetTracer.l receives the newly loaded language object.
            packetTracer.l = Config.language;
            // The current row is selected again so its details are rebuilt in the new language.
            // This happens only while the index is below the row count; with 5 rows and
            // selectedRowIndex 5, nothing is redrawn.
            if (this.PacketGrid.Rows.Count > selectedRowIndex) SelectPacket(selectedRowIndex);
        }

        /// <summary>
        /// 初始化语言类型的选择，默认是中文
        /// </summary>
        private void SyncLanguageButtons()
        {
            // Only the exact string "Chinese" checks the Chinese button. Any other stored value,
            // including an unknown name, checks English, but LanguageType itself is not rewritten.
            if (Common.LanguageType == "Chinese")
            {
                btnProLangCn.IsChecked = true;
                btnProLangEn.IsChecked = false;
            }
            else
            {
                btnProLangCn.IsChecked = false;
                btnProLangEn.IsChecked = true;
            }
            // The language file named by the stored LanguageType is loaded without calling
            // ChangLanuage, so the packet tracer is not updated here.
            Config.language = new LanguageManger().GetLanguage(Config.languageDirPath + Common.LanguageType + ".xml");
        }
     
      
        /// <summary>
        /// 快捷键
        /// 1. ctrl+F 定位文本
        /// </summary>
        /// <param name="a"></param>
        /// <param name="e"></param>
        private void HandleShortcutKey(object a, System.Windows.Input.KeyEventArgs e)
        {

            // Because the branches form an else-if chain, one key press triggers at most one
            // action; F5 to F8 need no modifier.
            if (e.Key == System.Windows.Input.Key.F5 && btnStartCapture.IsEnabled)
            {
                OnStartClick(a, e);
            }
            else if (e.Key == System.Windows.Input.Key.F6 && btnPauseCapture.IsEnabled)
            {
                OnPauseClick(a, e);
            }
            else if (e.Key == System.Windows.Input.Key.F7 && btnStopCapture.IsEnabled)
            {
                OnStopClick(a, e);
            }
            else if (e.Key == System.Windows.Input.Key.F8 && btnReStartCapture.IsEnabled)
            {
                OnRestartClick(a, e);
            }
            else if (e.Key == System.Windows.Input.Key.O && ribBtnOpen.IsEnabled && (e.KeyboardDevice.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
            {
                OpenCaptureFile(a, e);
            }
            else if (e.Key == System.Windows.Input.Key.S && btnSaveDoc.IsEnabled && (e.KeyboardDevice.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
            {
                SaveCaptureFile(a, e);
            }
            else if (e.Key == System.Windows.Input.Key.F && (e.KeyboardDevice.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
            {
                // With the payload view collapsed, Ctrl+F shows the main grid, selects the ribbon
                // tab at index 1 and focuses the packet search box; otherwise it opens the payload
                // view's own find bar.
                if (ctrPayloadData.Visibility == Visibility.Collapsed)
                {
                    ShowMainGrid();
                    ribbonToolbar.Tabs[1].IsSelected = true;
                    txtFindPacket.Focus();
                }
                else
                {
                    ctrPayloadData.ShowFind(true);
                }
            }
        }

        /// <summary>
        /// 语言管理
        /// </summary>
        /// <param name="a"></param>
        /// <param name="e"></param>
        private void OpenLanguageManager(object a, RoutedEventArgs e)
        {
            // The manager opens modally, and no Owner is set on it.
            NetAnalyzer.Unitls.language.MangerForm mf = new Unitls.language.MangerForm();
            mf.ShowDialog();

        }
    }
}
