/*
 * Shows raw bytes in one of two hex views: a WPF editor, WP_HexEditor, for data under 15 KB, and a
 * WinForms editor, hexCore, hosted in WF_HexEditor and created on first need, for larger data.
 * LoadData picks the view, empties the other one and records the array in a history menu of at
 * most ten entries, which can reload it later. Selection events from both views go to
 * SetHexLocation, which caches the selection's offset, length and bytes. The copy handlers of both
 * context menus read only that cache.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Tools = FenlerenExpress.ExpressTools;

namespace FenlerenExpress {
    
    
    /// <summary>
    /// HexTraceEditor
    /// </summary>
    public partial class HexTraceEditor : System.Windows.Controls.UserControl
    {
        
        /// <summary>
        /// Stays null until the first load of 15 KB or more calls LoandWinFormHex, so code reaching
        /// it while the WPF view is visible must allow for null.
        /// </summary>
        private NetAnalyzer.Unitls.HexEditor hexCore;



        #region 公开属性


        /// <summary>
        /// 显示的字符转16进制数据集
        /// </summary>
        public List<byte[]> Datas {
            // Rebuilds the list from each menu item's Tag in menu order, oldest first, so it never
            // holds more than ten arrays.
            get {
                List<byte[]> ret = new List<byte[]>();
                foreach(MenuItem item in meunDatas.Items) {
                    ret.Add(item.Tag as byte[]);
                }
                return ret;
            }
            // Setting replaces the whole history, and null leaves it empty. Each array goes
            // through AddDataItem, so fifteen arrays leave only the last ten.
            set {
                meunDatas.Items.Clear();
                if(value == null)
                    return;
                foreach (byte[] item in value) {
                    AddDataItem(item);
                }
            }
        }

        #endregion

        #region 私有成员

        private System.Windows.Forms.ContextMenuStrip menuExp;
        private System.Windows.Forms.ToolStripMenuItem itemDataCopyAsText;
        private System.Windows.Forms.ToolStripMenuItem itemDataCopy;

        /// <summary>
        /// Start and length of the latest selection in whichever view was visible when
        /// SetHexLocation last ran.
        /// </summary>
        private int SelectOffset;
        private int SelectLength;

        #endregion

        #region 公开事件和方法

        /// <summary>
        /// 控制
        /// </summary>
        public HexTraceEditor() {
            InitializeComponent();


            // Only the WPF view's selection is hooked here; the WinForms view gets its handler
            // when LoandWinFormHex creates it.
            WP_HexEditor.SelectionChanged += WP_HexEditor_SelectionChanged;

            txtCvrt.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            txtCvrt.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
            WP_HexEditor.ContextMenu.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            WP_HexEditor.ContextMenu.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);

        }

        /// <summary>
        /// 加载Winform的十六进制编辑器控件
        /// </summary>
        private void LoandWinFormHex() {
            // The early return makes the setup run once, so later large loads reuse the same
            // control and menu.
            if(hexCore != null)
                return;
            hexCore = new NetAnalyzer.Unitls.HexEditor();
            hexCore.Dock = System.Windows.Forms.DockStyle.Fill;
            hexCore.ReadOnly = true;
            hexCore.Font = new System.Drawing.Font("consolas", 9);
            WF_HexEditor.Child = hexCore;
            hexCore.BackColor = NetAnalyzer.Unitls.ConvertTools.ColorConvert(NetAnalyzer.Unitls.Config.Theme.General_Background);
            hexCore.ForeColor = NetAnalyzer.Unitls.ConvertTools.ColorConvert(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround);
            hexCore.SelectionChanged += HexCore_SelectionChanged;
            
            // The hosted WinForms control takes a WinForms ContextMenuStrip, so an equivalent menu
            // is built whose two items reach the same copy handlers that MeunCopy_Click and
            // MeunAsCopyText_Click call.
            menuExp = new System.Windows.Forms.ContextMenuStrip();
            itemDataCopyAsText = new System.Windows.Forms.ToolStripMenuItem();
            itemDataCopy = new System.Windows.Forms.ToolStripMenuItem();
            menuExp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                itemDataCopyAsText,
                itemDataCopy});
            menuExp.Name = "menuExp";
            menuExp.Size = new System.Drawing.Size(147, 170);
            itemDataCopyAsText.Text = "复制为文本";
            itemDataCopy.Size = new System.Drawing.Size(146, 22);

            itemDataCopyAsText.Name = "itemDataCopyAsText";
            itemDataCopyAsText.Click += new System.EventHandler(this.ItemDataCopyAsText_Click);
            itemDataCopy.Name = "itemTreeCopy";
            itemDataCopy.Size = new System.Drawing.Size(146, 22);
            itemDataCopy.Text = "复制";
            itemDataCopy.Click += new System.EventHandler(this.ItemDataCopy_Click);
            menuExp.Renderer = NetAnalyzer.Unitls.ZalnetecToolStripRenderer.CreatMyToolStripRenderer();
            hexCore.ContextMenuStrip = menuExp;
        }



        void HexCore_SelectionChanged(object sender, EventArgs e) {
            SetHexLocation();
        }

        void WP_HexEditor_SelectionChanged(object sender, EventArgs e) {
            SetHexLocation();
        }

        private void AddDataItem(byte[] data) {
            // Arrays over 100 * 1024 = 102400 bytes are not recorded. After an add that makes
            // eleven items, index 0, the oldest, is removed.
            if(data.Length > 100 * 1024)
                return;
            MenuItem item = new MenuItem();
            item.Tag = data;
            item.Header = Tools.getArryShort(data, 5);
            item.Click += TmpBtn_Click;
            meunDatas.Items.Add(item);
            if(meunDatas.Items.Count > 10)
                meunDatas.Items.RemoveAt(0);
        }


        private void TmpBtn_Click(object sender, System.Windows.RoutedEventArgs e) {
            byte[] data = (sender as MenuItem).Tag as byte[];
            // Passes false so that reloading from the history does not append the same array
            // again.
            LoadData(data, false);
        }


        /// <summary>
        /// 加载原始数据
        /// </summary>
        /// <param name="data"></param>
        public void LoadData(byte[] data,bool isAddCobox = true) {
            // Data is set before the null check, so LoadData(null) clears what GetData returns but
            // leaves both views and the status button as they were.
            Data = data;
            if(data == null)
                return;
            if(isAddCobox)
                AddDataItem(data);
            btnStatusDatas.Content = Tools.getArryShort(data, 5);
            // The cut-off is 15 * 1024 = 15360 bytes: 15359 bytes go to the WPF view and 15360 to
            // the WinForms view. The hidden view gets an empty array, so only one view holds the
            // data.
            if(data.Length < 15 * 1024) {
                WP_HexEditor.Visibility = Visibility.Visible;
                WF_HexEditor.Visibility = Visibility.Collapsed;
                // The WinForms control is emptied only if it has been created and still holds
                // data.
                if(hexCore != null && hexCore.DataLength > 0)
                    hexCore.LoadData(new byte[0]);
                WP_HexEditor.LoadData(data);
            } else {
                WP_HexEditor.Visibility = Visibility.Collapsed;
                WF_HexEditor.Visibility = Visibility.Visible;
                this.LoandWinFormHex();
                hexCore.LoadData(data);
                WP_HexEditor.LoadData(new byte[0]);
            }
        }

        /// <summary>
        /// 获取字符串对应的原始数据
        /// </summary>
        /// <returns></returns>
        public byte[] GetData() {
            return this.Data;
        }

        /// <summary>
        /// 设定当前选中范围
        /// </summary>
        public void SelectData(int offset, int length) {
            // The length is turned into an end position, offset + length, before it is passed on:
            // offset 4 and length 3 pass 4 and 7.
            if(WP_HexEditor.Visibility == Visibility.Visible)
                WP_HexEditor.SelectData(offset, offset + length);
            else
                hexCore.SelectData(offset, offset + length);
        }

        #endregion

        #region 私有属性
        /// <summary>
        /// The last array passed to LoadData, null included; GetData returns it.
        /// </summary>
        private byte[] Data { get; set; }

        /// <summary>
        /// Bytes of the latest selection from the visible editor. The copy handlers do nothing
        /// while this is null, which is the case before any selection change.
        /// </summary>
        private byte[] hexEditSelData { get; set; }


        /// <summary>
        /// Reads from whichever view is visible and writes "(offset,length)" to txtCvrt, for
        /// example "(16,4)" for four bytes starting at 16.
        /// </summary>
        private void SetHexLocation() {
            string str;
            if(WP_HexEditor.Visibility == Visibility.Visible) {
                SelectOffset = WP_HexEditor.SelectionStart;
                SelectLength = WP_HexEditor.SelectionLength;
                this.hexEditSelData = WP_HexEditor.GetSelectData();
            } else {
                SelectOffset = hexCore.SelectionStart;
                SelectLength = hexCore.SelectionLength;
                this.hexEditSelData = hexCore.GetSelectData();
            }

            str = "("
                + SelectOffset.ToString() + ","
                + SelectLength.ToString() + ")";
            txtCvrt.Text = str;

        }



        #endregion

        #region 事件

        private void BtnStatusDatas_Click(object sender, System.Windows.RoutedEventArgs e) {
            // With an empty history the menu is not opened.
            if(meunDatas.Items.Count == 0)
                return;
            meunDatas.PlacementTarget = btnStatusDatas;
            meunDatas.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            meunDatas.IsOpen = true;
        }

        /// <summary>
        /// Hex菜单--复制代码
        /// </summary>
        private void MeunCopy_Click(object sender, System.Windows.RoutedEventArgs e) {
            ItemDataCopy_Click(sender, e);
        }

        /// <summary>
        /// Hex菜单--复制文本
        /// </summary>
        private void MeunAsCopyText_Click(object sender, System.Windows.RoutedEventArgs e) {
            ItemDataCopyAsText_Click(sender, e);
        }

        /// <summary>
        /// 把选中数据当作原始数据直接复制
        /// </summary>
        private void ItemDataCopy_Click(object sender, EventArgs e) {
            if(hexEditSelData == null)
                return;
            // A failed clipboard call is retried once after DoEvents lets pending messages run; a
            // second failure propagates to the caller.
            try {
                System.Windows.Forms.Clipboard.SetDataObject(hexEditSelData);
            } catch(Exception) {
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Clipboard.SetDataObject(hexEditSelData);
            }
        }

        /// <summary>
        /// 把选中数据当作文本直接复制
        /// </summary>
        private void ItemDataCopyAsText_Click(object sender, EventArgs e) {
            if(hexEditSelData == null)
                return;
            // The selection is formatted by ExpressTools.RawDataFormat with a "0x" argument; a
            // null or empty result copies nothing.
            string text = Tools.RawDataFormat(hexEditSelData, "0x");
            if(string.IsNullOrEmpty(text))
                return;
            try {
                System.Windows.Forms.Clipboard.SetText(text);
            } catch(Exception) {
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Clipboard.SetText(text);
            }
        }

        #endregion
    }
}

#pragma warning restore 1591
