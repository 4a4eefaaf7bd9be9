/*
 * Drives the main window's UI state: applying the theme, showing the chosen packet's protocol tree
 * and hex dump, moving between packets, colouring grid rows by endpoint pair, switching between
 * side panels and the grid, and enabling controls for the capture state and the selected row's
 * protocol. SelectPacket resolves a grid row to a packet in PacketCaptureManager.CurrPacketList
 * and stores the row in selectedRowIndex. The row-colouring path reads the endpoints of that
 * stored row. SetPanelView and ShowMainGrid share contentPanel and contextTabGroup, and
 * OnRibbonTabChanged records contextTab so that closing a panel can go back to the last ordinary
 * ribbon tab.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using NetAnalyzer.Convert;
using NetAnalyzer.Core;
using NetAnalyzer.Log;
using PacketDotNet;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;
using NetAnalyzer.Ver;
using WINFORMControl = System.Windows.Forms.Control;
using DGV = System.Windows.Forms.DataGridView;
using Cur = System.Windows.Input.Cursor;
using PCap = SharpPcap;
using DrawingColor = System.Drawing.Color;

namespace NetAnalyzer
{
    public partial class FrmMain
    {
        #region 设置主题

        /// <summary>
        /// 设置主题
        /// </summary>
        public void ChangeTheme()
        {
            // Config.SetTheme runs first so that every read of Config.Theme below comes after it.
            Config.SetTheme();
            //主grid
            PacketGrid.BackgroundColor = (ConvertTools.ColorConvert(Config.Theme.General_Background));
            // The packet grid is a WinForms DataGridView, so the theme colours go through
            // ConvertTools.ColorConvert to get System.Drawing colours. The WPF controls further
            // down take the same theme values directly in a SolidColorBrush.
            PacketGrid.ColumnHeadersDefaultCellStyle.BackColor = (ConvertTools.ColorConvert(Config.Theme.Header_BackGround));
            PacketGrid.ColumnHeadersDefaultCellStyle.ForeColor = (ConvertTools.ColorConvert(Config.Theme.Header_ForeGround));
            PacketGrid.GridColor = (ConvertTools.ColorConvert(Config.Theme.BorderColor));
            PacketGrid.DefaultCellStyle.BackColor = (ConvertTools.ColorConvert(Config.Theme.General_Background));
            PacketGrid.DefaultCellStyle.ForeColor = (ConvertTools.ColorConvert(Config.Theme.General_Foreground));
            PacketGrid.RowsDefaultCellStyle.BackColor = (ConvertTools.ColorConvert(Config.Theme.General_Background));
            PacketGrid.RowsDefaultCellStyle.ForeColor = (ConvertTools.ColorConvert(Config.Theme.General_Foreground));

            ConnectionTree.BackColor = (ConvertTools.ColorConvert(Config.Theme.General_Background));
            // The tree's text uses the header foreground, not the general foreground the grid
            // cells use.
            ConnectionTree.ForeColor = (ConvertTools.ColorConvert(Config.Theme.Header_ForeGround));
            //16进制
            hexProtocol.txtOutput.Background = new SolidColorBrush(Config.Theme.General_Background);
            hexProtocol.txtOutput.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            //右键菜单
            gridContextMenu.Renderer = ZalnetecToolStripRenderer.CreatMyToolStripRenderer();
            // Each context menu gets its own renderer from the factory call rather than sharing
            // one instance.
            treeContextMenu.Renderer = ZalnetecToolStripRenderer.CreatMyToolStripRenderer();
            //slip
            hexProtocol.slp.Background = this.grdFrame.Background = this.grd_slip1.Background = this.grd_slip2.Background = new SolidColorBrush(Config.Theme.BorderColor);
            //帧列表item
            lstFileList.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
            // All five tab headers share one brush instance, since the chained assignment creates
            // only one SolidColorBrush.
            tabSp.Foreground = tabSp1.Foreground = tabSp2.Foreground = tabSp3.Foreground = tabSp4.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            //decode文本框
            txt_Source.Background = new SolidColorBrush(Config.Theme.General_Background);
            txt_Source.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            //右键菜单
            this.hexProtocol.ContextMenu.Background = new SolidColorBrush(Config.Theme.Menu_Background);
            this.hexProtocol.ContextMenu.BorderBrush = new SolidColorBrush(Config.Theme.Menu_Background);
            this.hexProtocol.ContextMenu.Foreground = new SolidColorBrush(Config.Theme.Menu_Foreground);
            // The sixth entry of the hex view's context menu is a submenu. Its children are themed
            // one by one below, and the loop expects every child to be a MenuItem.
            MenuItem mcolor = this.hexProtocol.ContextMenu.Items[5] as MenuItem;
            foreach (MenuItem mi in mcolor.Items)
            {
                mi.Background = new SolidColorBrush(Config.Theme.Menu_Background);
                mi.BorderBrush = new SolidColorBrush(Config.Theme.Menu_Background);
                mi.Foreground = new SolidColorBrush(Config.Theme.Menu_Foreground);
            }
        }

        #endregion


        #region [1.2]选中显式所选行

        //选中显示所选帧
        private void SelectPacket(int index)
        {
            // Out-of-range indexes, including -1 from an empty grid, leave the current selection
            // and detail views unchanged.
            if (index < 0 || index >= PacketGrid.Rows.Count)
            {
                return;
            }
            //当前选中行
            int _selectIndex = System.Convert.ToInt32(PacketGrid.Rows[index].Cells[0].Value.ToString());
            // A packet number above the list's count is ignored, so that the index used below
            // stays inside CurrPacketList.
            if (_selectIndex > PacketCaptureManager.CurrPacketList.Count)
            {
                return;
            }
            //更新当前选中行
            selectedRowIndex = index;
            //获取当前包对象
            PCap.RawCapture _cp = (PacketCaptureManager.CurrPacketList[_selectIndex - 1]);
            //赋值当前选中对象
            PacketCaptureManager.CurrSelectedPacket = _cp;
            //2.1清空分析树
            ConnectionTree.Nodes.Clear();
            //2.2协议分析树
            packetTracer.GetProtcolTree(_cp);
            //2.3write hex
            if (_cp.Data != null)
            {
                hexProtocol.hexCore.LoadData(_cp.Data);
            }
            //2.4 update current index
            LabCurrIndex.Text = Properties.Resources.CurrIndex + (selectedRowIndex + 1);
        }

        #endregion


        #region 注释管理
        //关闭注释
        private void ShowMainGrid()
        {
            // A null contentPanel means no side panel is open, so there is nothing to collapse.
            if (contentPanel == null)
            {
                return;
            }

            // The open panel and its contextual ribbon group are hidden and the packet grid is
            // shown again. The panel references themselves are not cleared here.
            contentPanel.Visibility = System.Windows.Visibility.Collapsed;
            contextTabGroup.Visibility = System.Windows.Visibility.Collapsed;
            grdMain.Visibility = System.Windows.Visibility.Visible;
            panelSwitch.Visibility = Visibility.Collapsed;
        }

        //切换注释状态
        private void SetPanelView(bool isShow, UserControl uc, Fluent.RibbonTabItem Rtab, Fluent.RibbonContextualTabGroup Rctg)
        {
            // The user control and the main grid take turns in the same space: showing one
            // collapses the other.
            uc.Visibility = isShow ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            grdMain.Visibility = isShow ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            if (isShow)
            {
                // The panel and its contextual group are remembered so that ShowMainGrid can hide
                // them when the user navigates packets.
                contentPanel = uc;
                this.contextTabGroup = Rctg;
                panelSwitch.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                contentPanel = null;
                this.contextTabGroup = null;
                panelSwitch.Visibility = System.Windows.Visibility.Collapsed;
            }

            // On show, the panel's own ribbon tab is selected. On close, selection returns to the
            // tab recorded by OnRibbonTabChanged, or to the start tab if none was recorded.
            if (isShow)
            {
                Rtab.IsSelected = true;
            }
            else
            {
                if (contextTab != null)
                {
                    contextTab.IsSelected = true;
                }
                else
                {
                    this.RibTabStart.IsSelected = true;
                }
            }
            // The contextual tab group is visible only while its panel is shown.
            Rctg.Visibility = isShow ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }
        #endregion


        private void OnRibbonTabChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (ribbonToolbar.SelectedTabItem != null)
            {
                // The payload and stream tabs are skipped, so contextTab keeps the last ordinary
                // tab to return to when one of those panels closes.
                if (ribbonToolbar.SelectedTabItem != this.ribTabPayload && ribbonToolbar.SelectedTabItem != this.ribTabStream)
                {
                    this.contextTab = this.ribbonToolbar.SelectedTabItem;
                }
            }
        }

        #region 上一帧-下一帧
        //上一帧
        private void OnPreviousPacketClick(object sender, System.EventArgs e)
        {
            // Any open panel is closed first so that the grid is visible when the selection moves.
            ShowMainGrid();
            // Both a missing current cell and the first row lead to the "first packet" tip, shown
            // for 1000 ms.
            if (this.PacketGrid.CurrentCell != null && this.PacketGrid.CurrentCell.RowIndex > 0) 
            {
                // The current cell is moved first and SelectPacket is then given its row, so the
                // grid highlight and the detail views agree.
                this.PacketGrid.CurrentCell = this.PacketGrid.Rows[this.PacketGrid.CurrentCell.RowIndex - 1].Cells[0];
                SelectPacket(this.PacketGrid.CurrentCell.RowIndex);
            }else
            {
                NTips.Show(this, Properties.Resources.PacketIsFrist, 1000);
            }
        }
        //下一帧
        private void OnNextPacketClick(object sender, System.EventArgs e)
        {
            ShowMainGrid();
            // The last row, or no current cell, shows the "last packet" tip instead of moving.
            if (this.PacketGrid.CurrentCell != null && this.PacketGrid.CurrentCell.RowIndex != this.PacketGrid.Rows.Count - 1)//只有不等于当前最后行时
            {
                this.PacketGrid.CurrentCell = this.PacketGrid.Rows[this.PacketGrid.CurrentCell.RowIndex + 1].Cells[0];
                SelectPacket(this.PacketGrid.CurrentCell.RowIndex);
            }else
            {
                NTips.Show(this, Properties.Resources.PacketIsLast, 1000);
            }
        }
        //拿到第一个帧数据
        private void OnFirstPacketClick(object sender, System.EventArgs e)
        {
            ShowMainGrid();
            // An empty grid shows the "no data" tip for 3000 ms, longer than the first and last
            // tips.
            if (this.PacketGrid.Rows.Count > 0)
            {
                this.PacketGrid.CurrentCell = this.PacketGrid.Rows[0].Cells[0];
                SelectPacket(0);
            }else
            {
                NTips.Show(this, Properties.Resources.PacketDataIsNull, 3000);
            }
        }
        //拿到最后一个帧数据
        private void OnLastPacketClick(object sender, System.EventArgs e)
        {
            ShowMainGrid();
            if (this.PacketGrid.Rows.Count > 0)
            {
                this.PacketGrid.CurrentCell = this.PacketGrid.Rows[this.PacketGrid.Rows.Count - 1].Cells[0];
                SelectPacket(this.PacketGrid.Rows.Count - 1);
            }else
            {
                NTips.Show(this, Properties.Resources.PacketDataIsNull, 3000);
            }
        }
        #endregion

        #region 染色上下文菜单点击事件
        //染色--红
        private void OnMarkRedClick(object sender, System.EventArgs e)
        {
            // Each mark handler only picks a colour. Marking a conversation again with the colour
            // it already has clears it, as handled in ApplyRowColor.
            MarkSelectedRows(DrawingColor.Red);
        }
        //染色--绿
        private void OnMarkGreenClick(object sender, System.EventArgs e)
        {
            MarkSelectedRows(DrawingColor.DarkGreen);
        }

        private void OnMarkPurpleClick(object sender, System.EventArgs e)
        {
            MarkSelectedRows(DrawingColor.Purple);
        }

        private void OnMarkSlateGrayClick(object sender, System.EventArgs e)
        {
            MarkSelectedRows(DrawingColor.SlateGray);
        }
        //重置颜色
        private void ResetRowStyles(object sender, System.EventArgs e)
        {
            // Every row goes back to the theme colours and to the grid's default selection
            // colours, which undoes all marks made by ApplyRowColor.
            foreach (System.Windows.Forms.DataGridViewRow item in this.PacketGrid.Rows)
            {
                item.DefaultCellStyle.BackColor = ConvertTools.ColorConvert(Config.Theme.General_Background);
                item.DefaultCellStyle.ForeColor = ConvertTools.ColorConvert(Config.Theme.General_Foreground);
                item.DefaultCellStyle.SelectionBackColor = this.PacketGrid.RowsDefaultCellStyle.SelectionBackColor;
                item.DefaultCellStyle.SelectionForeColor = this.PacketGrid.RowsDefaultCellStyle.SelectionForeColor;
            }
        }
        //上下行染色
        private void ApplyRowColor(string[] line, DrawingColor selColor)
        {
            // Any open panel is closed so that the recoloured grid is visible.
            ShowMainGrid();
            foreach (System.Windows.Forms.DataGridViewRow item in this.PacketGrid.Rows)
            {
                // Columns 3 and 4 hold the two endpoints, and rows match in either direction. For
                // example, line = {A, B} matches rows A→B and B→A. The && pairs bind before the
                // ||.
                if (item.Cells[3].Value.ToString() == line[0] && item.Cells[4].Value.ToString() == line[1]
                    || (item.Cells[3].Value.ToString() == line[1] && item.Cells[4].Value.ToString() == line[0]))
                {
                    // This is the toggle: if a matched row already has the requested colour, the
                    // colour becomes the theme background, which clears the mark. selColor itself
                    // is overwritten, so every later matched row in the same pass is also cleared.
                    if (!selColor.Equals(ConvertTools.ColorConvert(Config.Theme.General_Background)) && item.DefaultCellStyle.BackColor.Equals(selColor))
                    {
                        selColor =  ConvertTools.ColorConvert(Config.Theme.General_Background);
                    }
                    item.DefaultCellStyle.BackColor =  selColor;
                    //选中单元格色值
                    item.DefaultCellStyle.ForeColor = selColor.Equals(ConvertTools.ColorConvert(Config.Theme.General_Background)) ? ConvertTools.ColorConvert(Config.Theme.General_Foreground) : DrawingColor.White;
                    // While marked, a selected row shows black with white text so it stands out
                    // from the mark colour. When cleared, it uses the grid's default selection
                    // colours.
                    item.DefaultCellStyle.SelectionBackColor = selColor == ConvertTools.ColorConvert(Config.Theme.General_Background) ? this.PacketGrid.RowsDefaultCellStyle.SelectionBackColor : DrawingColor.Black;
                    item.DefaultCellStyle.SelectionForeColor = selColor == ConvertTools.ColorConvert(Config.Theme.General_Background) ? this.PacketGrid.RowsDefaultCellStyle.SelectionForeColor : DrawingColor.White;
                }
            }
        }
        //取第一行 有protocol/3/4 row
        private string[] GetSelectedRowKeys()
        {
            // null is returned when the grid is empty or no row has been selected yet, and
            // MarkSelectedRows then does nothing.
            if (this.PacketGrid.Rows.Count == 0 || this.selectedRowIndex < 0)
            {
                return null;
            }
            // Only the first two slots are filled, with the endpoint columns 3 and 4.
            // ApplyRowColor reads just these two.
            string[] resault = new string[3];
            // The keys come from the row last chosen through SelectPacket, which is stored in
            // selectedRowIndex.
            resault[0] = this.PacketGrid.Rows[this.selectedRowIndex].Cells[3].Value.ToString();
            resault[1] = this.PacketGrid.Rows[this.selectedRowIndex].Cells[4].Value.ToString();
            return resault;
        }
        private void MarkSelectedRows(DrawingColor selColor)
        {
            // With no usable row, no colour is applied.
            string[] line = GetSelectedRowKeys();
            if (line == null)
            {
                return;
            }
            ApplyRowColor(line, selColor);
        }

        #endregion

        #region 导出控件可用状态

        /// <summary>
        /// General export, report, edit and mark controls follow isEnabled together.
        /// </summary>
        private void SetExportControlsEnabled(bool isEnabled)
        {
            gridMenuDelete.Enabled = isEnabled;
            gridMenuRefresh.Enabled = isEnabled;
            treeMenuRename.Enabled = isEnabled;
            gridMenuProperties.Enabled = isEnabled;
            treeMenuExportPdf.Enabled = isEnabled;
            gridMenuMoveTop.Enabled = isEnabled;
            treeMenuRemove.Enabled = isEnabled;
            this.ribExportPHTML.IsEnabled = isEnabled;
            this.ribExportPPdf.IsEnabled = isEnabled;
            this.ribExportPtxt.IsEnabled = isEnabled;
            gridMenuMoveBottom.Enabled = isEnabled;
            treeMenuDetails.Enabled = isEnabled;
            this.ribExportSingelPacket.IsEnabled = isEnabled;
            this.ribMarkRed.IsEnabled = isEnabled;
            ribExportPacketGroup.IsEnabled = ribExportInfoGroup.IsEnabled = isEnabled;
            btnStatus.IsEnabled = isEnabled;
            //报表
            this.btnMainReport.IsEnabled = this.btnARPReport.IsEnabled = this.btnTcpUdpReport.IsEnabled = this.btnMatrix.IsEnabled = this.btnMStatus.IsEnabled = isEnabled;
            gridMenuMark.Enabled = isEnabled;
            // Disabling also switches off the protocol-specific items that
            // UpdateExportMenuForConnection turns on. Enabling leaves those items to that method,
            // which sets them from the selected row.
            if (!isEnabled)
            {
                gridMenuSave.Enabled = gridMenuPayload.Enabled = this.ribBtnPayloadData.IsEnabled = false;
                this.ribBtnTcpSeq1.IsEnabled = false;
                this.ribBtnTcpSeq.IsEnabled = false;
                this.ribExportTCP.IsEnabled = gridMenuExpand.Enabled = false;
                this.ribExportARP.IsEnabled = gridMenuCopyRow.Enabled = false;
                this.ribExportICMP.IsEnabled = gridMenuCollapse.Enabled = false;
            }
        }

        #endregion

        #region 捕获状态UI设置

        /// <summary>
        /// 设置捕获状态
        /// </summary>
        public void UICaptureConfig(bool isStart, bool isLockAll = false)
        {
            // When called from a thread other than the window's, the call is marshalled
            // synchronously through the dispatcher and re-enters this method on the UI thread. It
            // then returns, so the state is set only once.
            if (!this.CheckAccess())
            {
                LabStatus.Dispatcher.Invoke(new System.Action(delegate { UICaptureConfig(isStart, isLockAll); }));
                return;
            }

            SetCaptureRunningState(isStart, isLockAll);
        }

        private void SetCaptureRunningState(bool isStart, bool isLockAll = false)
        {
            // Controls that start or change a capture work only when idle and not locked. For
            // example, isStart=true with isLockAll=false disables Start and enables Pause, Stop
            // and Restart. isLockAll disables both groups.
            this.btnStartCapture.IsEnabled = !isStart && !isLockAll;
            this.ribBtnOpen.IsEnabled = !isStart && !isLockAll;
            this.btnSaveDoc.IsEnabled = !isStart && !isLockAll;
            this.btnSaveAsDoc.IsEnabled = !isStart && !isLockAll;
            this.ribBtnClearPackets.IsEnabled = !isStart && !isLockAll;
            this.cbxDeviceList.IsEnabled = !isStart && !isLockAll;
            this.cbxFilter.IsEnabled = !isStart && !isLockAll;
            this.chkCaptureModel.IsEnabled = !isStart && !isLockAll;
            this.btnFilter.IsEnabled = !isStart && !isLockAll;
            this.btnProcessCapture.IsEnabled = !isStart && !isLockAll;
            this.btnRemoteDevice.IsEnabled = !isStart && !isLockAll;

            this.btnPauseCapture.IsEnabled = isStart && !isLockAll;
            this.btnStopCapture.IsEnabled = isStart && !isLockAll;
            this.btnReStartCapture.IsEnabled = isStart && !isLockAll;

            this.RibMenuOpen.IsEnabled = !isStart && !isLockAll;
            this.RibMenuSavd.IsEnabled = !isStart && !isLockAll;
            this.RibMenuSaveAs.IsEnabled = !isStart && !isLockAll;
            lstFileList.IsEnabled = !isStart && !isLockAll;
            this.RibMenuOpenDA.IsEnabled = !isStart && !isLockAll;

            // The export groups, status button and mark menu depend only on isStart and ignore
            // isLockAll.
            ribExportInfoGroup.IsEnabled = !isStart;
            ribExportPacketGroup.IsEnabled = !isStart;
            btnStatus.IsEnabled = !isStart;
            this.gridMenuMark.Enabled = !isStart;
        }
        /// <summary>
        /// Sets a fixed mix regardless of any argument: Start, Stop, both Save actions and both
        /// export groups are on, and all other listed controls are off.
        /// </summary>
        private void SetCaptureStoppedState()
        {
            this.btnStartCapture.IsEnabled = true;
            this.ribBtnOpen.IsEnabled = false;
            this.btnSaveDoc.IsEnabled = true;
            this.btnSaveAsDoc.IsEnabled = true;
            this.ribBtnClearPackets.IsEnabled = false;
            this.cbxDeviceList.IsEnabled = false;
            this.cbxFilter.IsEnabled = false;
            this.chkCaptureModel.IsEnabled = false;
            this.btnFilter.IsEnabled = false;
            this.btnProcessCapture.IsEnabled = false;
            this.btnRemoteDevice.IsEnabled = false;

            this.btnPauseCapture.IsEnabled = false;
            this.btnStopCapture.IsEnabled = true;
            this.btnReStartCapture.IsEnabled = false;

            this.RibMenuOpen.IsEnabled = false;
            this.RibMenuSavd.IsEnabled = true;
            this.RibMenuSaveAs.IsEnabled = true;
            lstFileList.IsEnabled = false;
            this.RibMenuOpenDA.IsEnabled = false;

            ribExportInfoGroup.IsEnabled = true;
            ribExportPacketGroup.IsEnabled = true;
            btnStatus.IsEnabled = false;
            this.gridMenuMark.Enabled = false;
        }

        #endregion



        #region 分析导出设置


        //区分长连接and短连接 传入index,name 根据协议名称设置菜单可用不可用标记状态
        private void UpdateExportMenuForRow(int index)
        {
            // Out-of-range indexes leave the menus as they are.
            if (index < 0 || index >= PacketGrid.Rows.Count)
            {
                return;
            }
            // TCP and UDP come from the row's Tag protocol list. ARP and ICMP come from a
            // substring test on the column 1 text.
            bool isTcp = RowHasTag(index, "TCP");
            bool isUdp = RowHasTag(index, "UDP");
            if (isTcp || isUdp)//导出tcp
            {
                // TCP and UDP both map to TCPorUDP, so payload and sequence actions are enabled
                // for UDP rows as well.
                UpdateExportMenuForConnection(ConnectionType.TCPorUDP, isTcp ? "TCP" : "");
            }
            else if (PacketGrid.Rows[index].Cells[1].Value.ToString().ToLower().Contains("ARP".ToLower()))
            {
                UpdateExportMenuForConnection(ConnectionType.ARP, "");
            }
            else if (PacketGrid.Rows[index].Cells[1].Value.ToString().ToLower().Contains("ICMP".ToLower())
                || PacketGrid.Rows[index].Cells[1].Value.ToString().ToLower().Contains("ICMPv6".ToLower()))
            {
                UpdateExportMenuForConnection(ConnectionType.ICMP, "");
            }
            else
            {
                UpdateExportMenuForConnection(ConnectionType.None, "");
            }

        }

        //row 协议比对 传入协议名称和当前的行索引  return bool
        private bool RowHasTag(int currRowIndex, string protocolName)
        {
            // The Tag is expected to be a list of protocol names. A null Tag, or one of another
            // type, gives false.
            List<String> protocolList = PacketGrid.Rows[currRowIndex].Tag as List<String>;

            if (protocolList == null)
                return false;
            // The match is exact but case-insensitive. "tcp" matches "TCP", while "TCP6" would
            // not, unlike the substring tests on column 1.
            foreach (string item in protocolList)
            {
                if (item.ToLower() == protocolName.ToLower())
                    return true;
            }
            return false;
        }

        //不同的协议 设置相关菜单可用不可用
        private void UpdateExportMenuForConnection(ConnectionType matchType, string rowProtocol = "")
        {
            // Payload save and TCP sequence actions are enabled only for TCPorUDP.
            bool isTcp = (ConnectionType.TCPorUDP == matchType);
            gridMenuSave.Enabled = gridMenuPayload.Enabled = this.ribBtnPayloadData.IsEnabled = isTcp;
            this.ribBtnTcpSeq1.IsEnabled = this.ribBtnTcpSeq.IsEnabled = isTcp;//tcp才可用
            // For each connection type, at most one of the TCP, ARP and ICMP exports is on, and
            // each is paired with a grid menu item. ConnectionType.None turns all three off.
            if (isTcp)
            {
                this.ribExportTCP.IsEnabled = gridMenuExpand.Enabled = true;
                this.ribExportARP.IsEnabled = gridMenuCopyRow.Enabled = false;
                this.ribExportICMP.IsEnabled = gridMenuCollapse.Enabled = false;
            }
            else if (matchType == ConnectionType.ICMP)
            {
                this.ribExportTCP.IsEnabled = gridMenuExpand.Enabled = false;
                this.ribExportARP.IsEnabled = gridMenuCopyRow.Enabled = false;
                this.ribExportICMP.IsEnabled = gridMenuCollapse.Enabled = true;
            }
            else if (ConnectionType.ARP == matchType)
            {
                this.ribExportTCP.IsEnabled = gridMenuExpand.Enabled = false;
                this.ribExportARP.IsEnabled = gridMenuCopyRow.Enabled = true;
                this.ribExportICMP.IsEnabled = gridMenuCollapse.Enabled = false;
            }
            else
            {
                this.ribExportTCP.IsEnabled = gridMenuExpand.Enabled = false;
                this.ribExportARP.IsEnabled = gridMenuCopyRow.Enabled = false;
                this.ribExportICMP.IsEnabled = gridMenuCollapse.Enabled = false;
            }
        }

        #endregion

        #region 状态栏信息

        /// <summary>
        /// 显示状态栏信息
        /// </summary>
        public void ShowLabStatusInfo(string msg)
        {
            // The message is logged on the calling thread before the label is updated.
            LogForm.Write(msg);
            if (!LabStatus.CheckAccess())
            {
                // From another thread, the text is set synchronously through the label's
                // dispatcher, so the caller waits until the label shows the message.
                LabStatus.Dispatcher.Invoke(new System.Action(delegate { LabStatus.Text = msg; }));
            }
            else
            {
                LabStatus.Text = msg;
            }
        }

        #endregion
    }
}
