/*
 * Ribbon and backstage event handlers of the main window, connecting buttons to the payload panel,
 * the statistics panel, capture file open and save, and per-packet exports. The four payload Show
 * handlers and the five statistics navigation handlers call ShowMainGrid first. The payload Show
 * handlers then either open a new FrmPayload window or show the docked ctrPayloadData panel
 * through SetPanelView, depending on Config.Common.IsShowPayloadWindow. The shared state is
 * selectedRowIndex, PacketGrid and PacketCaptureManager.CurrPacketList, and the export and save
 * helpers return early when the row index is not below the list count. File dialogs come from
 * Windows Forms, and failures are shown with NMessageBox or NTips, or logged with LogWriter and
 * rethrown.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;
using NetAnalyzer.Log;
using NetAnalyzer.Controls;
using NetAnalyzer.Components;

using IPMap = NetAnalyzer.IPPostion.MainWindow;
using ExToolsWindow = NetAnalyzer.ExTools.MainWindow;

using SysWinForm = global::System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;

using Fluent;



namespace NetAnalyzer
{
    /// <summary>
    /// 主窗口。
    /// </summary>   
    /// 
    public partial class FrmMain : RibbonWindow
    {
        #region Event Set

        /// <summary>
        /// 查询载荷数据
        /// </summary>
        private void ShowPayloadView(object sender, EventArgs a)
        {
            // Called before either branch, so the main grid is shown whether the payload goes to a
            // separate window or to the docked panel.
            ShowMainGrid();

            // This config flag is flipped by TogglePayloadWindow. It chooses between a new owned
            // FrmPayload window on every call and the docked ctrPayloadData panel.
            if (Config.Common.IsShowPayloadWindow )
            {
                FrmPayload fp = new FrmPayload();
                fp.Owner = this;

                // The grid and the selected row are handed to the new window before
                // chkPayloadAll_Click is invoked, so both are assigned when that handler runs. The
                // handler is called with null arguments, like an ordinary click.
                fp.ctrPayloadData.grdProtocol = this.PacketGrid;
                fp.CurrSelectInex = selectedRowIndex;
                fp.chkPayloadAll_Click(null, null);

                fp.Show();
            }
            else
            {
                // Shows the docked payload panel together with its ribbon tab and contextual
                // group, then loads the payload of the selected row.
                SetPanelView(true, ctrPayloadData, ribTabPayload, ribCtxPayload);
                LoadTcpUdpPayload(null, null);
            }
        }

        /// <summary>
        /// 加载并显示 TCP/UDP 载荷数据
        /// </summary>
        private void LoadTcpUdpPayload(object sender, RoutedEventArgs e)
        {
            // Initepayload receives the selected row before loading. The flag passed to
            // loadTcpUdpData is the only difference between this method and LoadTcpUdpRawData:
            // false here, true there.
            ctrPayloadData.Initepayload(selectedRowIndex);
            ctrPayloadData.loadTcpUdpData(false);            
        }

       
        /// <summary>
        /// 查询原始数据
        /// </summary>
        private void ShowRawDataView(object sender, EventArgs a)
        {
             ShowMainGrid(); 

            if (Config.Common.IsShowPayloadWindow )
            {
                FrmPayload fp = new FrmPayload();
                fp.Owner = this;

                fp.ctrPayloadData.grdProtocol = this.PacketGrid;
                fp.CurrSelectInex = selectedRowIndex;

                // Same setup as ShowPayloadView, but the window opens on its raw-data view through
                // BtnRawData_Click.
                fp.BtnRawData_Click(null, null);

                fp.Show();
            }
            else
            {
                SetPanelView(true, ctrPayloadData, ribTabPayload, ribCtxPayload);
                LoadTcpUdpRawData(null, null);
            }
        }

        /// <summary>
        /// 加载并显示 TCP/UDP 原始数据
        /// </summary>
        private void LoadTcpUdpRawData(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.Initepayload(selectedRowIndex);
            ctrPayloadData.loadTcpUdpData(true);             
        }


        /// <summary>
        /// 查询 HTTP 数据
        /// </summary>
        private void ShowHttpPayload(object sender, EventArgs a)
        {
            ShowMainGrid();

            if (Config.Common.IsShowPayloadWindow)
            {
                FrmPayload fp = new FrmPayload();
                fp.Owner = this;

                fp.ctrPayloadData.grdProtocol = this.PacketGrid;
                fp.CurrSelectInex = selectedRowIndex;

                // Opens the window on its HTTP view. The docked branch below calls Initepayload
                // and LoadHttpData directly instead of going through a load handler.
                fp.btnHttpAls_Click(null, null);

                fp.Show();
            }
            else
            {
                SetPanelView(true, ctrPayloadData, ribTabPayload, ribCtxPayload);
                ctrPayloadData.Initepayload(selectedRowIndex);
                ctrPayloadData.LoadHttpData();
            }
        }

        /// <summary>
        /// 加载并显示所有 HTTP 数据
        /// </summary>
        private void LoadHttpPayload(object sender, RoutedEventArgs e)
        {
            // Unlike ShowHttpPayload, this handler does not call Initepayload before LoadHttpData.
            ctrPayloadData.LoadHttpData();
        }
                
        /// <summary>
        /// 导出当前数据包至 PDF文件中 
        /// </summary>
        private void ExportPayloadPdf(object sender, RoutedEventArgs e)
        {
            SysWinForm.SaveFileDialog sfd = new SysWinForm.SaveFileDialog();
            // The filter, the default name prefix and the timestamp format all come from the
            // string table. The default file name is the prefix followed by DateTime.Now formatted
            // with that pattern.
            sfd.Filter = StringTable.StringLookup.x1lJGb81vx(3498);
            sfd.FileName = StringTable.StringLookup.x1lJGb81vx(3524) + DateTime.Now.ToString(StringTable.StringLookup.x1lJGb81vx(3540));
            if (sfd.ShowDialog() == SysWinForm.DialogResult.OK)
            {
                try
                {
                    // If ExportPdf throws, the message is shown in a message box and the method
                    // returns, so the success tip below appears only after a completed export.
                    ctrPayloadData.ExportPdf(sfd.FileName);
                }
                catch (Exception ex)
                {
                    NMessageBox.Show(this, ex.Message);
                    return;
                }
                NTips.Show(this, StringTable.StringLookup.x1lJGb81vx(3572), 3000);
            }
        }

        /// <summary>
        /// 导出数据到目录中
        /// </summary>
        private void ExportPayloadData(object sender, RoutedEventArgs e)
        {
            // Unlike the PDF export, there is no try/catch here, so an exception from ExportData
            // propagates out of the handler and the tip is not shown.
            SysWinForm.FolderBrowserDialog fbd = new SysWinForm.FolderBrowserDialog();
            fbd.Description = StringTable.StringLookup.x1lJGb81vx(3584);
            fbd.ShowNewFolderButton = true;
            if (fbd.ShowDialog() == SysWinForm.DialogResult.OK)
            {
                ctrPayloadData.ExportData(fbd.SelectedPath);
                NTips.Show(this, StringTable.StringLookup.x1lJGb81vx(3572), 3000);
            }
        }

        /// <summary>
        /// Ribbon handler that passes straight through to ctrPayloadData.ClearCarch. No state in
        /// this window changes.
        /// </summary>
        private void ClearPayloadSearch(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.ClearCarch();
        }



        /// <summary>
        /// 查询 TCPSequence 分析数据
        /// </summary>
        private void ShowTcpSequence(object sender, RoutedEventArgs a)
        {            
            ShowMainGrid();

            if (Config.Common.IsShowPayloadWindow )
            {
                FrmPayload fp = new FrmPayload();
                fp.Owner = this;

                fp.ctrPayloadData.grdProtocol = this.PacketGrid;
                fp.CurrSelectInex = selectedRowIndex;

                // Opens the window on the TCP sequence view through ribBtnTcpSeq1_Click, after the
                // grid and row are assigned.
                fp.ribBtnTcpSeq1_Click(null, null);

                fp.Show();
            }
            else
            {
                SetPanelView(true, ctrPayloadData, ribTabPayload, ribCtxPayload);
                ctrPayloadData.Initepayload(selectedRowIndex);
                ctrPayloadData.LoadTcpSeqlist();
            }
        }

        /// <summary>
        /// 加载并显示 TCPSequence分析数据包
        /// </summary>
        private void LoadTcpSequence(object sender, RoutedEventArgs e)
        {
            // Makes the same two calls as the docked branch of ShowTcpSequence, but without
            // ShowMainGrid or SetPanelView, so which panel is visible does not change.
            ctrPayloadData.Initepayload(selectedRowIndex);
            ctrPayloadData.LoadTcpSeqlist();
        }


        /// <summary>
        /// 切换数据包辅助分析窗口
        /// </summary>
        private void TogglePayloadWindow(object sender, RoutedEventArgs e)
        {
            // Only flips the flag and syncs the ribbon toggle. Views that are already open stay as
            // they are, and the new value takes effect on the next payload Show handler.
            Config.Common.IsShowPayloadWindow = !Config.Common.IsShowPayloadWindow;            
            btnShowPayloadWindow.IsChecked = Config.Common.IsShowPayloadWindow;            
        }



        /// <summary>
        /// 显示 左侧面板
        /// </summary>
        private void HidePayloadView(object sender, RoutedEventArgs e)
        {
            // Hides the payload panel, its ribbon tab and its group with the same SetPanelView
            // call used to show them, passing false.
            SetPanelView(false, ctrPayloadData, ribTabPayload, ribCtxPayload);
        }

        private void HandleNoOpClick(object sender, RoutedEventArgs e) { }

        private void HandleNoOpAction(object sender, RoutedEventArgs e) { }


        /// <summary>
        /// 辅助类 插入数据包辅助分析字符串.
        /// </summary>
        private void InsertPayloadTemplate(object sender, RoutedEventArgs e)
        {
             // Fluent.Button, SplitButton and MenuItem each expose Header and Tag, which are read
             // as strings and passed to InsertData. Any other sender type only produces a tip that
             // includes the sender's ToString text.
             if (sender is Fluent.Button)
            {
                Fluent.Button btn = sender as Fluent.Button;
                ctrPayloadData.InsertData(btn.Header.ToString(), btn.Tag.ToString());
            }
            else if (sender is Fluent.SplitButton)
            {
                Fluent.SplitButton btn = sender as Fluent.SplitButton;
                ctrPayloadData.InsertData(btn.Header.ToString(), btn.Tag.ToString());
            }
            else if (sender is Fluent.MenuItem)
            {
                Fluent.MenuItem btn = sender as Fluent.MenuItem;
                ctrPayloadData.InsertData(btn.Header.ToString(), btn.Tag.ToString());
            }
            else
            {
                NTips.Show(this, StringTable.StringLookup.x1lJGb81vx(3634) + sender.ToString(), 3000);
            }
        }

        /// <summary>
        /// ASCII与HEX间转换.
        /// </summary>
        private void ConvertPayload(object sender, RoutedEventArgs e)
        {
            try
            {
                 // The sender and event args are forwarded to the control's own click handler. Any
                 // exception it throws is caught and discarded, so this ribbon click never reports
                 // a failed conversion.
                 ctrPayloadData.btnToConvert_Click(sender, e);
            }
            catch (Exception )
            { }
        }

        /// <summary>
        /// 打印数据
        /// </summary>
        private void PrintPayload(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.PayloadPrint();
        }

        /// <summary>
        /// 使用浏览器查看HTML内容
        /// </summary>
        private void ShowSelectedHtml(object sender, RoutedEventArgs e)
        {           
            // Only the text currently selected in txtPayloadData is sent, not the whole payload.
            // An empty selection still opens the window.
            string strHTML = ctrPayloadData.txtPayloadData.Selection.Text;
            NetAnalyzer.Components.WinBrower wb = new NetAnalyzer.Components.WinBrower();
            wb.LoadHTML(strHTML);
            // The browser window is owned and modeless: Show returns at once, and WPF closes the
            // window when its owner closes.
            wb.Owner = this;
            wb.Show();            
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        private void CopyPayload(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.txtPayloadData.Copy();
        }
        /// <summary>
        /// 缩小
        /// </summary>
        private void ZoomPayloadMin(object sender, RoutedEventArgs e)
        {
             // The three zoom handlers call ScaleMin, ScaleNormal and ScaleMax on the payload
             // control, and this window keeps no zoom level of its own.
             ctrPayloadData.ScaleMin();
        }
        /// <summary>
        /// 正常
        /// </summary>
        private void ZoomPayloadNormal(object sender, RoutedEventArgs e)
        {
            ctrPayloadData.ScaleNormal();
        }
        /// <summary>
        /// 放大
        /// </summary>
        private void ZoomPayloadMax(object sender, RoutedEventArgs e)
        {
              ctrPayloadData.ScaleMax();
        }
        //搜索
        private void ShowPayloadFind(object sender, RoutedEventArgs e)
        {
              // Passes true to ShowFind on the payload control.
              ctrPayloadData.ShowFind(true);              
        }
        #endregion


        #region Event Fuction  
        private void ShowConverterOptions(object sender, RoutedEventArgs e)
        {            
            // UpdateEncodingMenus is wrapped in an OptionHandler delegate and passed to
            // ConvertManager.Show, which can call it back.
            ConvertManager.Show(new OptionHandler(UpdateEncodingMenus));                
        }
        
        


        private void OpenIpPositionWindow(object sender, RoutedEventArgs e)
        {
            // IPMap is the alias for NetAnalyzer.IPPostion.MainWindow. It is opened modeless and
            // owned by this window.
            IPMap ipmap = new IPMap();
            ipmap.Owner = this;
            ipmap.Show();
        }
       
        private void OpenStartupFolder(object sender, RoutedEventArgs e)
        {           
            try
            {
                // The path is the Windows Forms startup path concatenated with a string table
                // entry, and no separator is added here. Any error from Process.Start appears as a
                // tip instead of propagating.
                Process.Start(SysWinForm.Application.StartupPath + StringTable.StringLookup.x1lJGb81vx(3654));
            }
            catch (Exception ep)
            {
                NTips.Show(this, ep.Message, 3000);
            }
        }
        
                
        /// <summary>
        /// 插件设置
        /// </summary>
        private void OpenPluginsEditor(object sender, RoutedEventArgs e)
        {            
            WinPluginsEditor wpe = new WinPluginsEditor();
            wpe.Owner = this;
            // ShowDialog blocks until the plugin editor closes, whereas the extensions output
            // window in OpenExtensionsOutput is modeless.
            wpe.ShowDialog();
        }

        private void OpenExtensionsOutput(object sender, RoutedEventArgs e)
        {
            WinExtensionsOutput weo = new WinExtensionsOutput();
            weo.Owner = this;           
            weo.Show();
        }
        /// <summary>
        /// 小工具
        /// </summary>
        private void OpenExTools(object sender, RoutedEventArgs e)
        {
            ExToolsWindow tools = new ExToolsWindow();
            tools.Owner = this;
            // ExToolsWindow is the alias for NetAnalyzer.ExTools.MainWindow and is shown modally.
            tools.ShowDialog();
        }
        #endregion


        #region Event 文件
        /// <summary>
        /// 选择文件
        /// </summary>
        private void OpenSelectedCapture(object sender, MouseButtonEventArgs e)
        {
            // ShowMainGrid runs before the selection check, so the grid is shown even when nothing
            // is selected.
            ShowMainGrid();

            if (lstFileList.SelectedItem == null) return;
            // A listed file that no longer exists is removed through FileManager.Del and from
            // lstFileList, then the handler returns without reading anything.
            if (!File.Exists(lstFileList.SelectedItem.ToString()))
            {
                NTips.Show(this, StringTable.StringLookup.x1lJGb81vx(3710), 3000);
                FileManager.Del(lstFileList.SelectedItem.ToString());
                lstFileList.Items.Remove(lstFileList.SelectedItem);
                return;
            }

            // The backstage closes only after PacketFileRead returns, and only on the path where
            // the file exists.
            PacketCaptureManager.PacketFileRead(lstFileList.SelectedItem.ToString());
            ribBackStage.IsOpen = false;
        }


        /// <summary>
        /// 打开文件
        /// </summary>
        private void OpenCaptureFile(object sender, RoutedEventArgs e)
        {            
            ShowMainGrid();

            SysWinForm.OpenFileDialog openFileDialog = new SysWinForm.OpenFileDialog();
            // Config.SaveOpenFileFilter is shared by the open dialog and both save dialogs.
            openFileDialog.Filter = Config.SaveOpenFileFilter;
            if (openFileDialog.ShowDialog() == SysWinForm.DialogResult.OK)
            {
                PacketCaptureManager.PacketFileRead(openFileDialog.FileName);
            }                 
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        private void SaveCaptureFile(object sender, RoutedEventArgs e)
        {
            // Returns without a dialog only when the capture is marked saved and the packet list
            // is empty. For example, IsSaved true with 5 packets, or IsSaved false with 0 packets,
            // still shows the dialog.
            if (PacketCaptureManager.IsSaved && PacketCaptureManager.CurrPacketList.Count == 0) return;

            ShowMainGrid();

            SysWinForm.SaveFileDialog saveFileDialog = new SysWinForm.SaveFileDialog();
            saveFileDialog.Filter = Config.SaveOpenFileFilter;
            if (saveFileDialog.ShowDialog() == SysWinForm.DialogResult.OK)
            {
                // After saving, the path goes to the top of the recent list unless lstFileList
                // already holds that exact string. A repeat save therefore adds no duplicate, and
                // an existing entry keeps its place.
                PacketCaptureManager.PackeFileSave(saveFileDialog.FileName);
                if (!lstFileList.Items.Contains(saveFileDialog.FileName))
                {
                    lstFileList.Items.Insert(0, saveFileDialog.FileName);
                }
            }
        }

        private void SaveCaptureFileIfAny(object sender, RoutedEventArgs e)
        {
            // Differs from SaveCaptureFile in three ways: only the packet count is checked,
            // IsSaved is ignored, and ShowMainGrid is not called.
            if (PacketCaptureManager.CurrPacketList.Count == 0) return;
            SysWinForm.SaveFileDialog saveFileDialog = new SysWinForm.SaveFileDialog();
            saveFileDialog.Filter = Config.SaveOpenFileFilter;
            if (saveFileDialog.ShowDialog() == SysWinForm.DialogResult.OK)
            {
                PacketCaptureManager.PackeFileSave(saveFileDialog.FileName);
                if (!lstFileList.Items.Contains(saveFileDialog.FileName))
                {
                    lstFileList.Items.Insert(0, saveFileDialog.FileName);
                }
            }
        }
        #endregion


        #region 中断加载和取消分析
        

        /// <summary>
        /// 中断加载
        /// </summary>
        private void CancelOpenFile(object sender, RoutedEventArgs e)
        {
            // Only sets the shared flag on PacketCaptureManager and returns at once. This handler
            // does not wait for the read to stop.
            PacketCaptureManager.OpenFileCancel = true;
        }
        #endregion


        #region 流量分析按ribbon导航菜单
        
        /// <summary>
        /// 导航所有分析数据.
        /// </summary>
        private void ShowStatisticsPage(object sender, EventArgs a)
        {
            // Each statistics navigation handler repeats ShowMainGrid and SetPanelView with
            // ctrWebStatisctics and the stream tab and group before choosing a page.
            ShowMainGrid(); 
            SetPanelView(true, ctrWebStatisctics, ribTabStream, ribCtxStream);
            ctrWebStatisctics.ShowPage();
        }

        /// <summary>
        /// 导航首页.
        /// </summary>
        private void ShowStatisticsMainPage(object sender, RoutedEventArgs e)
        {           
            ShowMainGrid(); 
            SetPanelView(true, ctrWebStatisctics, ribTabStream, ribCtxStream);
            // The main page is loaded through MainPage alone, without the ShowPage call that the
            // other navigation handlers make.
            ctrWebStatisctics.MainPage();
        }

        /// <summary>
        /// 导航数据概览.
        /// </summary>
        private void ShowStatisticsMatrixPage(object sender, RoutedEventArgs e)
        {
            ShowMainGrid(); 
            SetPanelView(true, ctrWebStatisctics, ribTabStream, ribCtxStream);
            // ShowPage is called before MatrixPage. The TCP/UDP and ARP handlers use the same
            // pair, each with its own page call.
            ctrWebStatisctics.ShowPage();
            ctrWebStatisctics.MatrixPage();
        }

        /// <summary>
        /// 导航TCP/UDP链接.
        /// </summary>
        private void ShowStatisticsTcpUdpPage(object sender, RoutedEventArgs e)
        {            
            ShowMainGrid(); 
            SetPanelView(true, ctrWebStatisctics, ribTabStream, ribCtxStream);
            ctrWebStatisctics.ShowPage();
            ctrWebStatisctics.TcpUdpPage();
        }

        /// <summary>
        /// 导航ARP分析.
        /// </summary>
        private void ShowStatisticsArpPage(object sender, RoutedEventArgs e)
        {            
            ShowMainGrid(); 
            SetPanelView(true, ctrWebStatisctics, ribTabStream, ribCtxStream);
            ctrWebStatisctics.ShowPage();
            ctrWebStatisctics.ArpPage();
        }

        /// <summary>
        /// 刷新数据.
        /// </summary>
        private void RefreshStatistics(object sender, RoutedEventArgs e)
        {            
             // Calls Display without ShowMainGrid or SetPanelView, so the panel's visibility is
             // left unchanged.
             ctrWebStatisctics.Display();
        }

        /// <summary>
        /// 显示左侧面板
        /// </summary>
        private void HideStatisticsView(object sender, RoutedEventArgs e)
        {
            SetPanelView(false, ctrWebStatisctics, ribTabStream, ribCtxStream);
        }
        
        /// <summary>
        /// 导出页面到目录
        /// </summary>
        private void CaptureStatisticsPages(object sender, RoutedEventArgs e)
        {
            // Unlike the payload export folder dialog, no Description is set. The chosen path goes
            // straight to CaputrePages, with no exception handling here.
            SysWinForm.FolderBrowserDialog fbd = new SysWinForm.FolderBrowserDialog();            
            fbd.ShowNewFolderButton = true;
            if (fbd.ShowDialog() == SysWinForm.DialogResult.OK)
            {               
                ctrWebStatisctics.CaputrePages(fbd.SelectedPath);
            }
        }
                       
        private void HandleEmptyStatistics(object sender, RoutedEventArgs e) { }
        /// <summary>
        /// 导出并打开PDF
        /// </summary>
        private void ExportStatisticsPdf(object sender, RoutedEventArgs e)
        {
            SysWinForm.SaveFileDialog sfd = new SysWinForm.SaveFileDialog();
            sfd.Filter = StringTable.StringLookup.x1lJGb81vx(3498);
            sfd.FileName = StringTable.StringLookup.x1lJGb81vx(3726) + DateTime.Now.ToString(StringTable.StringLookup.x1lJGb81vx(3540));
            if (sfd.ShowDialog() == SysWinForm.DialogResult.OK)
            {
                try
                {
                    // Same dialog setup as ExportPayloadPdf, but with a different default name
                    // prefix. A failed export shows its message and returns before the open
                    // prompt.
                    ctrWebStatisctics.ExportPDF(sfd.FileName);
                }
                catch (Exception ex)
                {
                    NMessageBox.Show(this, ex.Message);
                    return;
                }
                NDialogResult result = NMessageBox.Show(this, StringTable.StringLookup.x1lJGb81vx(3742), StringTable.StringLookup.x1lJGb81vx(2692), NMessageButton.YesNo, null);
                // Only a Yes answer passes the saved path to Process.Start; No leaves the file
                // unopened.
                if (result == NDialogResult.Yes) Process.Start(sfd.FileName);
            }
        }


        /// <summary>
        /// 显示封面
        /// </summary>
        private void ToggleCoverPage(object sender, RoutedEventArgs e)
        {
            // The toggle state is copied to IsShowCoverPage, then Display is called.
            // ToggleHeadFoot does the same for IsShowHeadFoot.
            ctrWebStatisctics.IsShowCoverPage = btnShowCoverPage.IsChecked.Value;
            ctrWebStatisctics.Display();
        }
        /// <summary>
        /// 显示页眉页脚
        /// </summary>
        private void ToggleHeadFoot(object sender, RoutedEventArgs e)
        {
            ctrWebStatisctics.IsShowHeadFoot = btnShowPageHeadTial.IsChecked.Value;
            ctrWebStatisctics.Display();
        }
        #endregion

        #region 导出数据
        /// <summary>
        /// 导出当前数据包到 PDF文件.
        /// </summary>
        private void ExportTreePdf(object sender, EventArgs e)
        {
            // Mode 2 selects ConvertToPdf in ExportTreeByMode.
            ExportTreeByMode(2);
        }

        /// <summary>
        /// 导出当前分析包到 HTML文件.
        /// </summary>
        private void ExportTreeHtml(object sender, EventArgs e)
        {
            // Mode 0 selects ConvertToHtml in ExportTreeByMode.
            ExportTreeByMode(0);
        }

        /// <summary>
        /// 导出当前数据包报头信息.
        /// </summary>
        private void ExportTreeHeaderInfo(object sender, EventArgs e)
        {
            // Mode 1 selects PktHeadInfoOutput in ExportTreeByMode.
            ExportTreeByMode(1);
        }
        /// <summary>
        /// 按模式导出当前数据包.
        /// </summary>
        private void ExportTreeByMode(int versions)
        {
            // Nothing is exported when the connection tree is null or empty, or when
            // selectedRowIndex is not below the packet count. For example, with 10 packets, index
            // 10 shows a tip and returns, while index 9 proceeds.
            if (ConnectionTree.Nodes == null || ConnectionTree.Nodes.Count == 0 || selectedRowIndex >= PacketCaptureManager.CurrPacketList.Count)
            {
                NTips.Show(this, StringTable.StringLookup.x1lJGb81vx(3772), 3000);
                return;
            }
            DataExport export = new DataExport();
            try
            {
                // Each mode passes the tree and the Data of the selected packet to one DataExport
                // method. Any other value throws an ArgumentException carrying that value, which
                // the catch below logs and rethrows like any export failure.
                switch (versions)
                {
					case 0:
                        export.ConvertToHtml(this.ConnectionTree, PacketCaptureManager.CurrPacketList[selectedRowIndex].Data);
                        break;
                    case 1:
                        export.PktHeadInfoOutput(this.ConnectionTree, PacketCaptureManager.CurrPacketList[selectedRowIndex].Data);
                        break;
                    case 2:
                        export.ConvertToPdf(this.ConnectionTree, PacketCaptureManager.CurrPacketList[selectedRowIndex].Data);
                        break;
                    default:
                        throw new ArgumentException(StringTable.StringLookup.x1lJGb81vx(3800) + versions);
                }
            }
            catch (Exception ec)
            {
                // The error is logged with a string table prefix and the exception message, then
                // the exception is rethrown to the caller.
                LogWriter.W(LogType.ERROR, StringTable.StringLookup.x1lJGb81vx(3816) + ec.Message);
                throw ec;
            }
        }      
        #endregion

        #region 保存,导出功能

        /// <summary>
        /// 保存当前数据包.
        /// </summary>
        private void SaveCurrentPacket()
        {
            // Same bound as ExportTreeByMode, but silent: an out-of-range row simply returns
            // without a tip.
            if (selectedRowIndex >= PacketCaptureManager.CurrPacketList.Count) return;
            DataExport export = new DataExport();
            try
            {
                // The whole packet object is passed, not just its Data as in the tree exports.
                export.SavePacket(PacketCaptureManager.CurrPacketList[selectedRowIndex]);
            }
            catch (Exception ec)
            {
                LogWriter.W(LogType.ERROR, StringTable.StringLookup.x1lJGb81vx(3834) + ec.Message);
                throw ec;
            }
        }

        /// <summary>
        /// 导出连接相关数据包
        /// </summary>
        public void SaveConnectionPacketList(ConnectionType connTye)
        {
            // Public entry point with the same row bound. Connsion.GetConnectionList receives the
            // row index, the connection type and PacketGrid, and its result goes to
            // DataExport.SaveConnectionPacketList.
            if (selectedRowIndex >= PacketCaptureManager.CurrPacketList.Count) return;
            DataExport export = new DataExport();
            try
            {
                export.SaveConnectionPacketList(Connsion.GetConnectionList(selectedRowIndex, connTye,this.PacketGrid));
            }
            catch (Exception ec)
            {
                // This log entry carries the connection type rather than the exception message.
                // The exception is still rethrown.
                LogWriter.W(LogType.ERROR, StringTable.StringLookup.x1lJGb81vx(3854) + connTye.ToString());
                throw ec;
            }
        }
        #endregion              


        #region 按钮事件

        /// <summary>
        /// 导出包数据 
        /// </summary>
        private void OnSaveCurrentPacket(object sender, EventArgs e)
        {
            SaveCurrentPacket();
        }

        /// <summary>
        /// 导出TCP 会话 
        /// </summary>
        private void SaveConnectionsOfType1(object sender, EventArgs e)
        {
            // The numeric suffixes do not follow the order of the types used: Type1 is MultiTCP,
            // Type2 is MultiUDP and Type3 is MultiHTTP.
            SaveConnectionPacketList(ConnectionType.MultiTCP);
        }
        /// <summary>
        /// 导出HTTP 会话
        /// </summary>
        private void SaveConnectionsOfType3(object sender, EventArgs e)
        {
            SaveConnectionPacketList(ConnectionType.MultiHTTP);
        }



        /// <summary>
        /// 导出UDP会话
        /// </summary>
        private void SaveConnectionsOfType2(object sender, EventArgs e)
        {
            SaveConnectionPacketList(ConnectionType.MultiUDP);
        }


        private void SelectFirstTab(object sender, EventArgs e)
        {
            // Passes 0 to ExportPackets; the next two handlers pass 1 and 2.
            ExportPackets(0);            
        }

        private void SelectSecondTab(object sender, EventArgs e)
        {
            ExportPackets(1);
        }

        private void SelectThirdTab(object sender, EventArgs e)
        {
            ExportPackets(2);
        }

        #endregion
    }
}
