/*
 * Implements the main window's ribbon, menu, grid and tree handlers, which connect user actions to
 * the static PacketCaptureManager, FilterManager and Config state. Capture buttons choose between
 * starting, resuming, pausing and stopping from PacketCaptureManager.IsPauseFlag and the result of
 * Start, then update the ribbon through SetCaptureRunningState or SetCaptureStoppedState. Encoding
 * choices are stored as a string in Config.Common.EncodingStr and then mirrored onto every
 * encoding control by UpdateEncodingMenus. Grid clicks select a packet and refresh the export
 * controls. Tree clicks map a node to a byte range in the hex view, and window closing saves the
 * settings only after the captured data has been cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Fluent;
using NetAnalyzer.Ver;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using NetAnalyzer.Core;
using PacketDotNet;
using SharpPcap;
using NetAnalyzer.Convert;
using System.Text.RegularExpressions;
using NetAnalyzer.API;
using NetAnalyzer.IPPostion;
using NetAnalyzer.Log;
using NetAnalyzer.Components;
using NetAnalyzer.Unitls.UI;
using NetAnalyzer.Unitls;

namespace NetAnalyzer
{
    /// <summary>
    /// FrmMain.xaml 的交互逻辑
    /// </summary>
    public partial class FrmMain : RibbonWindow
    {
        //显示进度条
        public void ShowProgressValue(bool visable,bool ismaxValu,uint value)
        {
            // Callers may run on a capture or worker thread, so the update is marshalled to the
            // progress bar's dispatcher when the calling thread does not own it. The body is the
            // same on both branches.
            if (!this.prgBar.CheckAccess())
            {
                this.prgBar.Dispatcher.Invoke(new Action(() => {

                    this.prgBar.Visibility = visable ? Visibility.Visible : Visibility.Collapsed;
                    // When ismaxValu is true, value is the new maximum and progress restarts at
                    // zero; otherwise value is the current position. For example, (true, true,
                    // 500) followed by (true, false, 120) shows a bar at 120 of 500.
                    if (ismaxValu)
                    {
                        this.prgProcess.Maximum = value;
                        this.prgProcess.Value = 0;
                    }
                    else
                    {
                        this.prgProcess.Value = value;
                    }

                }));

            }
            else
            {
                this.prgBar.Visibility = visable ? Visibility.Visible : Visibility.Collapsed;
                if (ismaxValu)
                {
                    this.prgProcess.Maximum = value;
                    this.prgProcess.Value = 0;
                }
                else
                {
                    this.prgProcess.Value = value;
                }
            }

        }

        /// <summary>
        /// Brings back the main packet grid view.
        /// </summary>
        private void OnViewReset(object sender, RoutedEventArgs e)
        {
            ShowMainGrid();
        }

        //更新总数
        public void ShowTotalCount()
        {
            // Also called off the UI thread, hence the same dispatcher check as ShowProgressValue.
            if (!this.LabTotalCount.CheckAccess())
            {
                this.LabTotalCount.Dispatcher.Invoke(new Action(() =>
                {
                    // A null packet list is shown as "0" rather than being dereferenced.
                    this.LabTotalCount.Text = "总数: " + (PacketCaptureManager.CurrPacketList == null ? "0" : PacketCaptureManager.CurrPacketList.Count.ToString());
                }));


            }
            else
            {
                this.LabTotalCount.Text = "总数: " + (PacketCaptureManager.CurrPacketList == null ? "0" : PacketCaptureManager.CurrPacketList.Count.ToString());


            }
        }


        #region 按钮事件

        //显示Filter窗口
        private void OnFilterDialogClick(object sender, RoutedEventArgs e)
        {
            // Seeds the dialog with the current filter text. The result is copied back only when
            // the dialog returns true, so cancelling leaves the combo box unchanged.
            WinFilter frm = new WinFilter();
            frm.Owner = this;
            frm.FilterStr = this.cbxFilter.Text;
            if (frm.ShowDialog().Value)
            {
                this.cbxFilter.Text = frm.FilterStr;
            }
        }

        //清空过滤器
        private void OnFilterClearClick(object sender, RoutedEventArgs e)
        {
            // Only the text box is emptied; the history items and the filter already handed to
            // PacketCaptureManager stay as they are.
            this.cbxFilter.Text = "";
        }

        /// <summary>
        /// 过滤器列表排序
        /// </summary>
        /// <param name="filterStr"></param>
        private void AddFilterHistory(string filterStr)
        {
            // Empty filters are never recorded in the history.
            if (string.IsNullOrEmpty(filterStr))
            {
                return;
            }
            // Keeps the history free of duplicates with the most recent filter at index 0. A new
            // filter is inserted at the front, and an existing one is removed and reinserted
            // there.
            if (!this.cbxFilter.Items.Contains(filterStr))
            {
                //不存在加入到第一个
                this.cbxFilter.Items.Insert(0, filterStr);

            }
            else
            {
                //移除后插入
                this.cbxFilter.Items.Remove(filterStr);
                // Only this branch moves the selection to the reinserted item, because removing
                // the selected item would otherwise leave the combo box without a selection.
                this.cbxFilter.Items.Insert(0, filterStr);
                this.cbxFilter.SelectedIndex = 0;
            }

            // Applies the same move-to-front rule to the persisted list, which OnWindowClosing
            // later saves through FilterManager.SaveFilterList.
            NetAnalyzer.Core.FilterManager.AddOrMoveFrist(filterStr);


        }

        //清空中
        private void OnClearClick(object sender, RoutedEventArgs e)
        {
            // Clearing is refused while IsPauseFlag is set. This is the same flag OnStartClick
            // uses to choose resuming over a fresh start.
            if (NetAnalyzer.Core.PacketCaptureManager.IsPauseFlag)
            {
                
                NTips.Show(this, "正在抓包中，不能清空；请先暂停或者停止抓包", 3000);
            }
            else NetAnalyzer.Core.PacketCaptureManager.ClearData();
            
        }

        //开始抓包 & 继续抓包
        private void OnStartClick(object sender, RoutedEventArgs e)
        {
             
            ShowMainGrid();

            // With IsPauseFlag set, capture resumes through ReCapture on the current device and
            // filter, so the mode, filter and device controls are not read again.
            if (NetAnalyzer.Core.PacketCaptureManager.IsPauseFlag)
            {
                SetCaptureRunningState(true, false);
                NetAnalyzer.Core.PacketCaptureManager.ReCapture();
            }
            else
            {
                // Normal mode is used only when the checkbox is explicitly unchecked. A checked or
                // indeterminate (null) state selects promiscuous mode.
                NetAnalyzer.Core.PacketCaptureManager.CurrMode = this.chkCaptureModel.IsChecked.HasValue && !this.chkCaptureModel.IsChecked.Value ? DeviceModes.None : DeviceModes.Promiscuous;
                NetAnalyzer.Core.PacketCaptureManager.Filter = this.cbxFilter.Text.Trim();
                this.AddFilterHistory(this.cbxFilter.Text.Trim());
                // Start receives the combo box index of the chosen device and reports success. On
                // failure, the ribbon state, status text and saved device index are left
                // unchanged.
                if (NetAnalyzer.Core.PacketCaptureManager.Start(this.cbxDeviceList.SelectedIndex))
                {
                    SetCaptureRunningState(true, false);
                    this.ShowLabStatusInfo("当前正在抓包中。。。。(设备:  " + NetAnalyzer.Core.PacketCaptureManager.CurrDevName + "  模式: " + (NetAnalyzer.Core.PacketCaptureManager.CurrMode == DeviceModes.Promiscuous ? "混杂" : "普通") + "  过滤器: " + NetAnalyzer.Core.PacketCaptureManager.Filter + "   )");
                    // Remembers the device that started successfully so it can be preselected next
                    // time.
                    Config.Common.DeviceIndex = this.cbxDeviceList.SelectedIndex;
                }
                
            }




        }


        //暂停抓包
        private void OnPauseClick(object sender, RoutedEventArgs e)
        {

            // Pauses first, then switches the ribbon to its stopped layout so the start button can
            // act as resume.
            NetAnalyzer.Core.PacketCaptureManager.Pause();
            SetCaptureStoppedState();
            

        }

        //停止抓包
        private void OnStopClick(object sender, RoutedEventArgs e)
        {
            // Stop is followed by SetCaptureRunningState(false, false) rather than
            // SetCaptureStoppedState, which is used by pause.
            ShowMainGrid();
            PacketCaptureManager.Stop();
            SetCaptureRunningState(false, false);
            this.ShowLabStatusInfo("已经停止抓包");
        }

        //本地抓包
        private void OnLocalCaptureClick(object sender, RoutedEventArgs e)
        {
            // Opened modeless with this window as owner, so the main window stays usable alongside
            // it.
            WinLocalCaputre frm = new WinLocalCaputre();
            frm.Owner = this;
            frm.Show();
            
        }

        //重新抓包
        private void OnRestartClick(object sender, RoutedEventArgs e)
        {
            ShowMainGrid();
            // Delegates the whole restart to PacketCaptureManager.ReStar; no ribbon state is
            // changed here.
            NetAnalyzer.Core.PacketCaptureManager.ReStar();
        }

        //进程过滤
        private void OnProcessFilterClick(object sender, RoutedEventArgs e)
        {
            WinProcess frm = new WinProcess();
            frm.Owner = this;
            // The dialog supplies a ready filter string for the chosen process. An empty result
            // means that process produced no traffic, so capture is not started.
            if (frm.ShowDialog().Value)
            {
                if (string.IsNullOrEmpty(frm.filterResult))
                {
                    //没有数据
                    NTips.Show(this, "当前进程没有捕获到任何网络数据", 3000);
                }
                else
                {
                    this.cbxFilter.Text = frm.filterResult;
                    // Starts capture directly with the new filter text. Null sender and arguments
                    // are acceptable because OnStartClick does not read them.
                    OnStartClick(null, null);
                }
            }
            
        }



        private void OnDeviceClick(object sender, RoutedEventArgs e)
        {
            FrmDevice frm = new FrmDevice();
            frm.Owner = this;
            // Modal dialog whose result is ignored.
            frm.ShowDialog();
        }

        private void OnRemoteClick(object sender, RoutedEventArgs e)
        {
            WinRemote frm = new WinRemote();
            frm.Owner = this;
            // The device list is reloaded only when the remote dialog confirms, so newly added
            // remote interfaces appear in cbxDeviceList.
            if (frm.ShowDialog() == true)
            {
                this.LoadDeviceList();
            }
        }
        #endregion

        #region 编码区

        //窗口关闭
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // Signals any file load in progress to stop, then stops live capture, before the data
            // is cleared.
            PacketCaptureManager.OpenFileCancel = true;
            PacketCaptureManager.Stop();
            this.ShowLabStatusInfo("已经停止抓包");
            this.UICaptureConfig(false, false);
           // If ClearData reports failure, closing is cancelled and nothing is saved, so the user
           // stays in the window with the data still present.
           if (!PacketCaptureManager.ClearData())
            {
                e.Cancel = true;
            }
            else
            {
                // Window position and size are truncated to int for the config. IsMax records a
                // maximized state separately from these bounds.
                Config.Common.IsMax = this.WindowState == WindowState.Maximized;
                Config.Common.PosY = (int)this.Top;
                Config.Common.PosX = (int)this.Left;
                Config.Common.SizeWidth = (int)this.Width;
                Config.Common.SizeHeigth = (int)this.Height;
                // ConfigAll writes the collected Config values, followed by the recent file list
                // and the filter history.
                Config.ConfigAll();

                FileManager.SaveFileList();
                FilterManager.SaveFilterList();
            }

        }


        /// <summary>
        /// 初始化设置编码格式
        /// </summary>
        private void UpdateEncodingMenus()
        {
            // The match is case-insensitive through ToUpper. Each encoding is mirrored on two
            // controls (for example btnAscii and btnAscii1), and exactly one pair is checked. Any
            // unrecognized string falls to the default branch, which shows ASCII but does not
            // rewrite EncodingStr.
            switch (Config.Common.EncodingStr.ToUpper())
            {
                case "ASCII":
                    this.btnAscii1.IsChecked = this.btnAscii.IsChecked = true;
                    this.btnUtf81.IsChecked = this.btnUtf8.IsChecked = false;
                    this.btnUtf8_nbom1.IsChecked = this.btnUtf8_nbom.IsChecked = false;
                    this.btnGb23121.IsChecked = this.btnGb2312.IsChecked = false;
                    this.btnBig51.IsChecked = this.btnBig5.IsChecked = false;
                    this.btnUnicode1.IsChecked = this.btnUnicode.IsChecked = false;

                    // Each branch clears all six WinForms grid menu items and then checks the
                    // single item tied to that encoding. In this branch and the default it is
                    // gridMenuSelectAll.
                    this.gridMenuSelectAll.Checked = this.gridMenuShow.Checked = this.gridMenuColor.Checked = this.gridMenuFind.Checked = this.gridMenuHide.Checked = this.gridMenuClear.Checked = false;

                    this.gridMenuSelectAll.Checked = true;
                    this.btnStatusEnode.Content = this.btnAscii.Header;
                    break;
                case "UTF-8":
                    this.btnUtf81.IsChecked = this.btnUtf8.IsChecked = true;
                    this.btnAscii1.IsChecked = this.btnAscii.IsChecked = false;
                    this.btnUtf8_nbom1.IsChecked = this.btnUtf8_nbom.IsChecked = false;
                    this.btnGb23121.IsChecked = this.btnGb2312.IsChecked = false;
                    this.btnBig51.IsChecked = this.btnBig5.IsChecked = false;
                    this.btnUnicode1.IsChecked = this.btnUnicode.IsChecked = false;

                    this.gridMenuSelectAll.Checked = this.gridMenuShow.Checked = this.gridMenuColor.Checked = this.gridMenuFind.Checked = this.gridMenuHide.Checked = this.gridMenuClear.Checked = false;

                    this.gridMenuShow.Checked = true;
                    this.btnStatusEnode.Content = this.btnUtf8.Header;
                    break;
                case "UTF-8-NOBOM":
                    this.btnUtf8_nbom1.IsChecked = this.btnUtf8_nbom.IsChecked = true;
                    this.btnAscii1.IsChecked = this.btnAscii.IsChecked = false;
                    this.btnUtf81.IsChecked = this.btnUtf8.IsChecked = false;
                    this.btnGb23121.IsChecked = this.btnGb2312.IsChecked = false;
                    this.btnBig51.IsChecked = this.btnBig5.IsChecked = false;
                    this.btnUnicode1.IsChecked = this.btnUnicode.IsChecked = false;

                    this.gridMenuSelectAll.Checked = this.gridMenuShow.Checked = this.gridMenuColor.Checked = this.gridMenuFind.Checked = this.gridMenuHide.Checked = this.gridMenuClear.Checked = false;

                    this.gridMenuColor.Checked = true;
                    this.btnStatusEnode.Content = this.btnUtf8_nbom.Header;
                    break;
                case "GB2312":
                    this.btnGb23121.IsChecked = this.btnGb2312.IsChecked = true;
                    this.btnAscii1.IsChecked = this.btnAscii.IsChecked = false;
                    this.btnUtf81.IsChecked = this.btnUtf8.IsChecked = false;
                    this.btnUtf8_nbom1.IsChecked = this.btnUtf8_nbom.IsChecked = false;
                    this.btnBig51.IsChecked = this.btnBig5.IsChecked = false;
                    this.btnUnicode1.IsChecked = this.btnUnicode.IsChecked = false;

                    this.gridMenuSelectAll.Checked = this.gridMenuShow.Checked = this.gridMenuColor.Checked = this.gridMenuFind.Checked = this.gridMenuHide.Checked = this.gridMenuClear.Checked = false;

                    this.gridMenuFind.Checked = true;
                    this.btnStatusEnode.Content = this.btnGb2312.Header;
                    break;
                case "BIG5":
                    this.btnBig51.IsChecked = this.btnBig5.IsChecked = true;
                    this.btnAscii1.IsChecked = this.btnAscii.IsChecked = false;
                    this.btnUtf81.IsChecked = this.btnUtf8.IsChecked = false;
                    this.btnUtf8_nbom1.IsChecked = this.btnUtf8_nbom.IsChecked = false;
                    this.btnGb23121.IsChecked = this.btnGb2312.IsChecked = false;
                    this.btnUnicode1.IsChecked = this.btnUnicode.IsChecked = false;

                    this.gridMenuSelectAll.Checked = this.gridMenuShow.Checked = this.gridMenuColor.Checked = this.gridMenuFind.Checked = this.gridMenuHide.Checked = this.gridMenuClear.Checked = false;

                    this.gridMenuHide.Checked = true;
                    this.btnStatusEnode.Content = this.btnBig5.Header;
                    break;
                case "UNICODE":
                    this.btnUnicode1.IsChecked = this.btnUnicode.IsChecked = true;
                    this.btnAscii1.IsChecked = this.btnAscii.IsChecked = false;
                    this.btnUtf81.IsChecked = this.btnUtf8.IsChecked = false;
                    this.btnUtf8_nbom1.IsChecked = this.btnUtf8_nbom.IsChecked = false;
                    this.btnGb23121.IsChecked = this.btnGb2312.IsChecked = false;
                    this.btnBig51.IsChecked = this.btnBig5.IsChecked = false;

                    this.gridMenuSelectAll.Checked = this.gridMenuShow.Checked = this.gridMenuColor.Checked = this.gridMenuFind.Checked = this.gridMenuHide.Checked = this.gridMenuClear.Checked = false;

                    this.gridMenuClear.Checked = true;
                    this.btnStatusEnode.Content = this.btnUnicode.Header;
                    break;
                default:
                    this.btnAscii1.IsChecked = this.btnAscii.IsChecked = true;
                    this.btnUtf81.IsChecked = this.btnUtf8.IsChecked = false;
                    this.btnUtf8_nbom1.IsChecked = this.btnUtf8_nbom.IsChecked = false;
                    this.btnGb23121.IsChecked = this.btnGb2312.IsChecked = false;
                    this.btnBig51.IsChecked = this.btnBig5.IsChecked = false;
                    this.btnUnicode1.IsChecked = this.btnUnicode.IsChecked = false;

                    this.gridMenuSelectAll.Checked = this.gridMenuShow.Checked = this.gridMenuColor.Checked = this.gridMenuFind.Checked = this.gridMenuHide.Checked = this.gridMenuClear.Checked = false;

                    this.gridMenuSelectAll.Checked = true;
                    this.btnStatusEnode.Content = this.btnAscii.Header;
                    break;
            }

            // Refreshes the payload view's encoding items after the menus change.
            ctrPayloadData.LoadPayloadRightEncodeItem();
        }


        /// <summary>
        /// Shared by WPF MenuItem and Fluent ToggleButton senders. Each carries its encoding name
        /// in Tag. Other sender types are ignored.
        /// </summary>
        private void OnEncodingClick(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.MenuItem)
            {
               Config.Common.EncodingStr = (sender as System.Windows.Controls.MenuItem).Tag.ToString();
               UpdateEncodingMenus();
            }
            else if (sender is Fluent.ToggleButton)
            {
                Config.Common.EncodingStr = (sender as Fluent.ToggleButton).Tag.ToString();
                UpdateEncodingMenus();
            }
        }

        /// <summary>
        /// WinForms counterpart for ToolStripMenuItem senders. Any other sender is ignored before
        /// Tag is read.
        /// </summary>
        private void OnEncodingMenuItemClick(object sender, EventArgs e)
        {
            if (sender as ToolStripMenuItem == null) return;

            Config.Common.EncodingStr = (sender as ToolStripMenuItem).Tag.ToString();
            UpdateEncodingMenus();
        }

        //编码菜单点击
        private void OnEncodeButtonClick(object sender, RoutedEventArgs e)
        {
            // Opens the encoding context menu directly below the status-bar encoding button.
            this.menuEncode.PlacementTarget = this.btnStatusEnode;
            this.menuEncode.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            this.menuEncode.IsOpen = true;
        }


        #endregion

        #region 数据模式区

        //选中行改变
        private void OnGridCellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Uses the stored selectedRowIndex rather than the event's row to rebuild the export
            // menu.
            this.SetExportControlsEnabled(true);
            this.UpdateExportMenuForRow(this.selectedRowIndex);
        }

        //离开单元格
        private void OnGridCellLeave(object sender, DataGridViewCellEventArgs e)
        {
            this.SetExportControlsEnabled(false);
        }

        //键盘
        private void OnGridKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Handled on key release, after the grid has moved its current cell, so arrow-key
            // navigation selects the row now under the cursor.
            if (e.KeyCode == System.Windows.Forms.Keys.Up || e.KeyCode == System.Windows.Forms.Keys.Down)
            {
                if (this.PacketGrid.CurrentCell == null) return;
                SelectPacket(this.PacketGrid.CurrentCell.RowIndex);
            }
        }

        //点击包数据
        private void OnGridCellMouseDown(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            // RowIndex -1 is the column header row, which has no packet.
            if (e.RowIndex == -1) return;

            // A right click first selects the row under the pointer so that the context menu acts
            // on it.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                this.PacketGrid.Rows[e.RowIndex].Selected = true;
            }

            SelectPacket(e.RowIndex);
            this.SetExportControlsEnabled(true);
            this.UpdateExportMenuForRow(e.RowIndex);
            // ModifierKeys must equal Control exactly, so Ctrl+Shift+click does not mark rows.
            // Ctrl+left click colours the selected rows red.
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                MarkSelectedRows(System.Drawing.Color.Red);
            }
        }

        #endregion

        #region 左侧数据解析区

        private void OnTreeMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // An empty tree disables the search, copy and export controls and skips node handling
            // entirely.
            if (ConnectionTree.Nodes.Count > 0)
            {
                SetTreeControlsEnabled(true);
            }
            else
            {
                SetTreeControlsEnabled(false);
                return;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.Left || e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Selects the node under the pointer, so right clicks also change the selection
                // before the context menu uses it.
                this.ConnectionTree.SelectedNode = this.ConnectionTree.GetNodeAt(e.X, e.Y);
                if (this.ConnectionTree.SelectedNode != null)
                {
                    SetTreeMenuEnabled(true);
                    try
                    {
                        // Nodes tagged with a MangoModel carry their own byte position and are
                        // selected through SelectMangoNode. Other nodes go to the highlighter, and
                        // the hex view is scrolled to the selection.
                        if (this.ConnectionTree.SelectedNode.Tag is MangoModel)
                        {
                            this.SelectMangoNode(this.ConnectionTree.SelectedNode.Tag as MangoModel);
                        }
                        else
                        {
                            this.highlighter.SelectData(this.ConnectionTree.SelectedNode);
                            this.hexProtocol.hexCore.ScrollIntoView();
                        }

                    }
                    catch (Exception ex)
                    {
                        NetAnalyzer.Unitls.UI.NMessageBox.Show(this, "选择解析错误：" + ex.Message, "提示信息", NMessageButton.OK);
                    }
                }
                else
                {
                    SetTreeMenuEnabled(false);
                }
            }
        }

        private void SelectMangoNode(MangoModel model)
        {
            try
            {
                //判断数据位置是否大于数据最大值
                if (model.Postion + model.Node.Offset + model.Node.Length > this.hexProtocol.hexCore.DataLength)
                {
                    return;
                }

                this.hexProtocol.hexCore.SelectData(model.Postion + model.Node.Offset, model.Postion + model.Node.Offset + model.Node.Length);

            }
            catch (Exception)
            {
            }
        }
        private void SetTreeControlsEnabled(bool flag)
        {
            // The tree's search and copy items share their enabled state with the export controls.
            this.treeMenuSearch.Enabled = flag;
            this.treeMenuCopy.Enabled = flag;
            SetExportControlsEnabled(flag);
        }
        private void SetTreeMenuEnabled(bool flag)
        {
            this.treeMenuCollapse.Enabled = flag;
        }

        private void OnTreeMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The copy submenu is rebuilt each time the menu opens and stays hidden unless a
            // matching entry is found below.
            this.treeMenuExpand.Visible = false;
            this.treeMenuExpand.DropDownItems.Clear();
            try
            {
                if (this.ConnectionTree.SelectedNode != null && this.ConnectionTree.SelectedNode.Parent != null)
                {
                    // The selected node must have a parent and contain a colon. The str group
                    // takes the text from the first colon to the end.
                    Match m = Regex.Match(this.ConnectionTree.SelectedNode.Text, @"(?<str>:.+)", RegexOptions.IgnoreCase);
                    if (m.Success)
                    {
                        foreach (TreeNode item in this.ConnectionTree.SelectedNode.Parent.Nodes)
                        {
                            // The loop walks the parent's children in order, and the first child
                            // whose text has at least one character before a colon supplies the
                            // label prefix. Only that one entry is added before returning.
                            Match em = Regex.Match(item.Text, @"(?<pro>.+?)(?<str>:.+)", RegexOptions.IgnoreCase);
                            if (em.Success)
                            {
                                // Combines that child's text before its colon with the selected
                                // node's colon-and-value text, both trimmed, after the copy
                                // prefix.
                                string outMsg = "复制" + em.Groups["pro"].Value.Trim() + m.Groups["str"].Value.Trim();
                                this.treeMenuExpand.DropDownItems.Add(outMsg, null, delegate
                                {
                                    //复制
                                    try
                                    {
                                        // If setting the clipboard throws, the click pumps pending
                                        // messages with DoEvents and tries once more; a second
                                        // failure is not caught here.
                                        System.Windows.Forms.Clipboard.SetText((outMsg));
                                    }
                                    catch (Exception ei)
                                    {
                                        System.Windows.Forms.Application.DoEvents();
                                        System.Windows.Forms.Clipboard.SetText((outMsg));
                                    }


                                });
                                this.treeMenuExpand.Visible = true;
                                return;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Failures while building the submenu are logged and do not stop the menu from
                // opening.
                LogWriter.W("获取属性列表错误：" + ex.Message);
            }
        }

        private void OnExpandAllClick(object sender, EventArgs e)
        {
            //展开
            this.ConnectionTree.ExpandAll();
 
        }

        private void OnCollapseAllClick(object sender, EventArgs e)
        {
            //关闭
            this.ConnectionTree.CollapseAll();
        }

        private void OnCopyNodeTextClick(object sender, EventArgs e)
        {
            //复制选择
            if (this.ConnectionTree.SelectedNode == null) return;
            try
            {
                // Uses the same single retry after DoEvents as the copy submenu.
                System.Windows.Forms.Clipboard.SetText((this.ConnectionTree.SelectedNode.Text));
            }
            catch (Exception)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Clipboard.SetText((this.ConnectionTree.SelectedNode.Text));
            }

        }

        #endregion

        #region 查找包

        private void OnFindClick(object sender, EventArgs e)
        {
            this.ShowMainGrid();
            // Only one find window is kept. A new one is created only when none exists or the
            // previous one has closed; otherwise the existing window is brought to the front.
            if (this.findWindow == null || this.findWindow.IsClosed)
            {
                this.findWindow = new WinFind();
                
                // The find window reports searches back through foustPacket, the same method used
                // by the ribbon search box.
                this.findWindow.findpacketHandler = new FindPacketHandler(foustPacket);

                findWindow.Owner = this;
                findWindow.Show();
            }
            else
            {
                findWindow.Activate();
            }
        }

        private void OnFindButtonClick(object sender, RoutedEventArgs e)
        {
            // The ribbon search box passes the mode taken from the toggle buttons and the raw box
            // text.
            foustPacket(GetFindMode(),this.txtFindPacket.Text);
        }

        private void OnFindKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                foustPacket(GetFindMode(),this.txtFindPacket.Text);
            }
        }

        /// <summary>
        /// Returns the index of the first checked button in the order tBtnId, tBtnPrl, tBtnAddr,
        /// tBtnPort, tBtnKeys (0 to 4). If none is checked, it returns 0.
        /// </summary>
        private int GetFindMode()
        {
            if (this.tBtnId.IsChecked.Value) return 0;
            else if (this.tBtnPrl.IsChecked.Value) return 1;
            else if (this.tBtnAddr.IsChecked.Value) return 2;
            else if (this.tBtnPort.IsChecked.Value) return 3;
            else if (this.tBtnKeys.IsChecked.Value) return 4;
            return 0;
        }

        private void SetFindMode(int value)
        {
            // Inverse of GetFindMode. Any value outside 0 to 4 checks tBtnId.
            if (value == 0) this.tBtnId.IsChecked = true;
            else if (value == 1) this.tBtnPrl.IsChecked = true;
            else if (value == 2) this.tBtnAddr.IsChecked = true;
            else if (value == 3) this.tBtnPort.IsChecked = true;
            else if (value == 4) this.tBtnKeys.IsChecked = true;
            else this.tBtnId.IsChecked = true;
        }

        #endregion


    }
}
