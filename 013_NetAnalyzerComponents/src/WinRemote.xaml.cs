/*
 * Dialog for managing remote capture sources. It lists SSH entries from Config.Common.SSHList and
 * RPCAP devices from RemoteDevManager in an owner-drawn Windows Forms ListView. Rows are built in
 * a fixed order (SSH, then saved RPCAP, then pending RPCAP from tempPcapList), and delete maps the
 * focused row back to its list by that same order. The add dialogs reload the view when they
 * return true. OK moves pending devices into RemotePcapList, while Cancel only closes and leaves
 * tempPcapList as it is.
 */
using Fluent;
using NetAnalyzer.Core;
using SharpPcap.LibPcap;
using NetAnalyzer.Unitls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SWF = System.Windows.Forms;
using DG = System.Drawing;
using static NetAnalyzer.Unitls.Config;
using NetAnalyzer.Components.Properties;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// WinRemote.xaml 的交互逻辑
    /// </summary>
    public partial class WinRemote : RibbonWindow
    {
        /// <summary>
        /// These Windows Forms column headers and the image list are created and configured in
        /// IniteListView.
        /// </summary>
        private SWF.ColumnHeader colType;
        private SWF.ColumnHeader columnHeader1;
        private SWF.ColumnHeader columnHeader2;
        private SWF.ColumnHeader columnHeader3;
        private SWF.ImageList imageList1;

        /// <summary>
        /// IniteListView runs first because it creates the four columns that the SizeChanged and
        /// Loaded handlers index from 0 to 3.
        /// </summary>
        public WinRemote()
        {
            InitializeComponent();
            IniteListView();
            // With OwnerDraw on, headers are painted by ListView1_DrawColumnHeader and items fall
            // back to default drawing.
            listView1.OwnerDraw = true;
            //绘制列名
            listView1.DrawColumnHeader += ListView1_DrawColumnHeader;
            //绘制子项
            listView1.DrawItem += ListView1_DrawItem;
            listView1.SizeChanged += ListView1_SizeChanged;

            btnAddSSH.Background = btnAdd.Background = btnDelete.Background = btnCleart.Background = btnOK.Background = btnCancel.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            btnAddSSH.Foreground = btnAdd.Foreground = btnDelete.Foreground = btnCleart.Foreground = btnOK.Foreground = btnCancel.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        private void IniteListView()
        {
            imageList1 = new SWF.ImageList();
            imageList1.TransparentColor = DG.Color.Transparent;
            // The image list holds one image under the key "removet", at index 0, which the RPCAP
            // rows reference.
            imageList1.Images.Add("removet", Properties.Resources.reDeviceIcon);
            colType = new SWF.ColumnHeader();
            columnHeader1 = new SWF.ColumnHeader();
            columnHeader2 = new SWF.ColumnHeader();
            columnHeader3 = new SWF.ColumnHeader();

            colType.Text = "类型";
            colType.Width = 80;
            columnHeader1.Text = "主机IP";
            columnHeader1.Width = 150;
            columnHeader2.Text = "端口";
            columnHeader2.Width = 100;

            columnHeader3.Text = "网卡信息";
            columnHeader3.Width = 350;

            // The column order fixes the indices: 0 type, 1 host IP, 2 port, 3 adapter info. The
            // width calculations rely on this order.
            listView1.Columns.AddRange(new SWF.ColumnHeader[] { colType, columnHeader1, columnHeader2, columnHeader3 });
            listView1.FullRowSelect = true;
            listView1.BorderStyle = SWF.BorderStyle.None;
            listView1.GridLines = false;
            listView1.Location = new DG.Point(0, 0);
            listView1.MultiSelect = false;
            listView1.SmallImageList = this.imageList1;
            listView1.TabIndex = 4;
            listView1.AllowColumnReorder = false;
            listView1.UseCompatibleStateImageBehavior = false;
            listView1.View = SWF.View.Details;
            // WPF theme colours are converted to System.Drawing colours for the Windows Forms
            // control.
            listView1.BackColor = Unitls.ConvertTools.ColorConvert(Config.Theme.General_Background);
            listView1.ForeColor = Unitls.ConvertTools.ColorConvert(Config.Theme.General_Foreground);
        }
        #region 事件


        private void ListView1_DrawColumnHeader(object sender, SWF.DrawListViewColumnHeaderEventArgs e)
        {
            // Each header is filled with the theme header background, and its text is centred
            // horizontally and vertically within its bounds.
            e.Graphics.FillRectangle(new DG.SolidBrush(Unitls.ConvertTools.ColorConvert(Config.Theme.Header_BackGround)), e.Bounds);
            e.Graphics.DrawString(e.Header.Text, e.Font, new DG.SolidBrush(Unitls.ConvertTools.ColorConvert(Config.Theme.Header_ForeGround)), e.Bounds, new DG.StringFormat() { Alignment = DG.StringAlignment.Center, LineAlignment = DG.StringAlignment.Center });
        }

        private void ListView1_DrawItem(object sender, SWF.DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;//交为系默认绘制
        }

        private void ListView1_SizeChanged(object sender, EventArgs e)
        {
            // The last column takes whatever width remains: at a client width of 900 it gets 900 −
            // 80 − 150 − 100 = 570.
            listView1.Columns[3].Width = listView1.ClientSize.Width - listView1.Columns[0].Width - listView1.Columns[1].Width - listView1.Columns[2].Width;
        }
        #endregion

        private void loadRemoteDevice()
        {
            // The row order built here must match the index arithmetic in btnDelete_Click.
            listView1.Items.Clear();
            foreach (var item in Config.Common.SSHList)
            {
                SWF.ListViewItem ity = new SWF.ListViewItem("SSH");
                ity.ImageIndex = 1;
                ity.SubItems.Add(item.Host);
                ity.SubItems.Add(item.Port.ToString());
                ity.SubItems.Add($"ssh {item.User}@{item.Host}:{item.Port}");
                listView1.Items.Add(ity);
            }
            foreach (var item in RemoteDevManager.RemotePcapList)
            {
                SWF.ListViewItem ity = new SWF.ListViewItem("RPCAP");
                ity.ImageIndex = 0;
                ity.SubItems.Add(item.IPAddress.ToString());
                ity.SubItems.Add(item.Port.ToString());
                ity.SubItems.Add(((PcapDevice)(item.Device)).Description);
                listView1.Items.Add(ity);
            }
            // Pending devices are listed just like saved ones, so the user sees them before OK
            // commits them.
            foreach (var item in RemoteDevManager.tempPcapList)
            {
                SWF.ListViewItem ity = new SWF.ListViewItem("RPCAP");
                ity.ImageIndex = 0;
                ity.SubItems.Add(item.IPAddress.ToString());
                ity.SubItems.Add(item.Port.ToString());
                ity.SubItems.Add(((PcapDevice)(item.Device)).Description);
                listView1.Items.Add(ity);
            }
        }

        private void AddToList()
        {
            // Pending devices are appended after the saved ones and then cleared, so they are not
            // carried over twice.
            RemoteDevManager.RemotePcapList.AddRange(RemoteDevManager.tempPcapList);
            RemoteDevManager.tempPcapList.Clear();
        }

        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            loadRemoteDevice();
            // The sizing is repeated once the window has loaded, so the last column fills the
            // width before any resize happens.
            listView1.Columns[3].Width = listView1.ClientSize.Width - listView1.Columns[0].Width - listView1.Columns[1].Width - listView1.Columns[2].Width;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            WinAddRemote w = new WinAddRemote();
            w.Owner = this;
            // ShowDialog returns a nullable bool, and the list reloads only when it is true.
            if (w.ShowDialog() == true)
                loadRemoteDevice();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (listView1.FocusedItem != null)
            {
                // 列表先列SSH，再列RPCAP（已保存的、本次添加的）
                int i = listView1.FocusedItem.Index - Config.Common.SSHList.Count;
                // Example: with 2 SSH rows and 3 saved RPCAP rows, focused row 6 gives i = 4,
                // which is past the saved list, so tempPcapList loses item 4 − 3 = 1. Focused row
                // 1 gives i = −1 and removes SSH entry 1.
                if (i < 0)
                {
                    Config.Common.SSHList.RemoveAt(listView1.FocusedItem.Index);
                }
                else if (i < RemoteDevManager.RemotePcapList.Count)
                {
                    RemoteDevManager.RemotePcapList.RemoveAt(i);
                }
                else
                {
                    RemoteDevManager.tempPcapList.RemoveAt(i - RemoteDevManager.RemotePcapList.Count);
                }
                // The model entry is removed first and then the same row from the view, which
                // keeps both sets of indices aligned without a reload.
                listView1.Items.Remove(listView1.FocusedItem);
            }
        }

        private void btnCleart_Click(object sender, RoutedEventArgs e)
        {
            // Both RPCAP lists are emptied along with every row of the view; Config.Common.SSHList
            // is not changed here.
            RemoteDevManager.RemotePcapList.Clear();
            RemoteDevManager.tempPcapList.Clear();
            listView1.Items.Clear();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            AddToList();
            // Setting DialogResult closes the window and reports true to the caller.
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void BtnAddSSH_Click(object sender, RoutedEventArgs e)
        {
            WinAddRemoteSSH w = new WinAddRemoteSSH();
            w.Owner = this;
            if (w.ShowDialog() == true)
                loadRemoteDevice();
        }
    }
}
