/*
 * Edits the shared tables that map ports to application names (PacketTools.DicAppType) and the
 * per-port trace scripts (PacketTracerExtension.TraceFlags). On load, LoadPortList builds one
 * CtrPortItem row per distinct port. LoadScript then fills each row's TCP and UDP buttons from the
 * matching trace flags, so it must run after the rows exist. Add_Click appends empty rows for new
 * ports and rejects duplicates using PortLst. Save_Click rebuilds both shared tables from the
 * rows, replacing their previous contents, and writes them out.
 */
using Fluent;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using NetAnalyzer.Unitls.UI;
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// WinPortEditor.xaml 的交互逻辑
    /// </summary>
    public partial class WinPortEditor : RibbonWindow
    {
        /// <summary>
        /// Holds the sorted union of TCP and UDP ports at load time, plus ports added later;
        /// Add_Click checks it to reject a port that already has a row.
        /// </summary>
        private List<int> PortLst;

        public WinPortEditor()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            lstPort.Background = new SolidColorBrush(Config.Theme.General_Background);
            lstPort.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            btnAdd.Background = btnSave.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            btnAdd.Foreground = btnSave.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
            LoadPortList();
            LoadScript();
        }

        /// <summary>
        /// Example: TCP keys {80, 443} and UDP keys {53, 443} give PortLst [53, 80, 443]. Row 443
        /// gets both names, row 53 only a UDP name, and row 80 only a TCP name. The Contains check
        /// stops a port that appears in both tables from producing two rows.
        /// </summary>
        private void LoadPortList()
        {
            PortLst = new List<int>();
            foreach (KeyValuePair<int, string> item in PacketTools.DicAppType.TcpLst)
            {
                PortLst.Add(item.Key);
            }
            foreach (KeyValuePair<int, string> item in PacketTools.DicAppType.UdpLst)
            {
                if (!PortLst.Contains(item.Key))
                    PortLst.Add(item.Key);
            }
            PortLst.Sort();
            foreach (int item in PortLst)
            {
                CtrPortItem cti = new CtrPortItem();
                cti.txtPort.Text = item.ToString();
                if (PacketTools.DicAppType.TcpLst.Keys.Contains(item))
                {
                    cti.txtTcpName.Text = PacketTools.DicAppType.TcpLst[item];
                }
                if (PacketTools.DicAppType.UdpLst.Keys.Contains(item))
                {
                    cti.txtUdpName.Text = PacketTools.DicAppType.UdpLst[item];
                }
                lstPort.Items.Add(cti);
            }
        }

        /// <summary>
        /// The shared dictionaries are cleared and rebuilt from the rows, so clearing a name field
        /// drops that port for that protocol; empty names are skipped. int.Parse throws on
        /// non-numeric port text, and Save_Click catches it.
        /// </summary>
        private void SetPortList()
        {
            PacketTools.DicAppType.TcpLst.Clear();
            PacketTools.DicAppType.UdpLst.Clear();
            foreach (var item in lstPort.Items)
            {
                CtrPortItem cpt = item as CtrPortItem;
                if (cpt != null)
                {
                    if (!string.IsNullOrEmpty(cpt.txtTcpName.Text))
                    {
                        PacketTools.DicAppType.TcpLst.Add(int.Parse(cpt.txtPort.Text), cpt.txtTcpName.Text);
                    }
                    if (!string.IsNullOrEmpty(cpt.txtUdpName.Text))
                    {
                        PacketTools.DicAppType.UdpLst.Add(int.Parse(cpt.txtPort.Text), cpt.txtUdpName.Text);
                    }
                }
            }
        }

        /// <summary>
        /// A flag matches a row when its Flag, printed as text, equals the port text exactly; Flag
        /// 80 matches "80" but not "080". The button's Tag keeps the full script path for
        /// SetScriptList, while Content shows only the file name. Every flag that is not Tcp goes
        /// to the UDP button.
        /// </summary>
        private void LoadScript()
        {
            foreach (var item in lstPort.Items)
            {
                CtrPortItem cpt = item as CtrPortItem;
                foreach (TraceFlag tf in PacketTracerExtension.TraceFlags)
                {
                    if (tf.Flag.ToString() == cpt.txtPort.Text)
                    {
                        if (tf.TraceType == TraceType.Tcp)
                        {
                            cpt.btnAddTcp.Tag = tf.MangoScriptPath;
                            cpt.btnAddTcp.Content = Path.GetFileName(tf.MangoScriptPath);
                        }
                        else
                        {
                            cpt.btnAddUdp.Tag = tf.MangoScriptPath;
                            cpt.btnAddUdp.Content = Path.GetFileName(tf.MangoScriptPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Trace flags are rebuilt from the button Tags, so a row yields zero, one or two flags:
        /// one for each protocol whose Tag is non-empty. ushort.Parse throws for port text outside
        /// 0–65535.
        /// </summary>
        private void SetScriptList()
        {
            PacketTracerExtension.TraceFlags.Clear();
            foreach (var item in lstPort.Items)
            {
                CtrPortItem cpt = item as CtrPortItem;
                if (cpt != null)
                {
                    TraceFlag tf = new TraceFlag();
                    if (cpt.btnAddTcp.Tag != null && !string.IsNullOrEmpty(cpt.btnAddTcp.Tag.ToString()))
                    {
                        tf.IsVaild = true;
                        tf.MangoScriptPath = cpt.btnAddTcp.Tag.ToString();
                        tf.TraceType = TraceType.Tcp;
                        tf.Flag = ushort.Parse(cpt.txtPort.Text);
                        PacketTracerExtension.TraceFlags.Add(tf);
                    }
                    if (cpt.btnAddUdp.Tag != null && !string.IsNullOrEmpty(cpt.btnAddUdp.Tag.ToString()))
                    {
                        // A fresh object is needed because the TCP flag, if one was made, is
                        // already in the list and would otherwise be overwritten.
                        tf = new TraceFlag();
                        tf.IsVaild = true;
                        tf.MangoScriptPath = cpt.btnAddUdp.Tag.ToString();
                        tf.TraceType = TraceType.Udp;
                        tf.Flag = ushort.Parse(cpt.txtPort.Text);
                        PacketTracerExtension.TraceFlags.Add(tf);
                    }
                }
            }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WinAddPort wap = new WinAddPort();
                wap.Owner = this;
                if (wap.ShowDialog() == true)
                {
                    // int.Parse of the dialog text can throw; the catch below shows the message
                    // through NTips.
                    if (PortLst.Contains(int.Parse(wap.txtPort.Text)))
                    {
                        NTips.Show(this, "已经存在该端口！！", 3000);
                    }
                    else
                    {
                        // New rows start with no names or scripts, and they are saved only if a
                        // name or script is filled in before Save_Click.
                        CtrPortItem cpi = new CtrPortItem();
                        cpi.txtPort.Text = wap.txtPort.Text;
                        lstPort.Items.Add(cpi);
                        PortLst.Add(int.Parse(wap.txtPort.Text));
                    }
                }

            }
            catch (Exception ex)
            {
                NTips.Show(this, ex.Message, 3000);
            }
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Ports are saved before scripts. If any step throws, the dialog stays open and
                // DialogResult is not set, but tables already rebuilt in memory keep their
                // changes.
                SetPortList();
                PacketTools.SaveAppPort();
                SetScriptList();
                PacketTracerExtension.SaveTraces();
                DialogResult = true;

            }
            catch (Exception ex)
            {
                NTips.Show(this, "保存配置文件产生的问题，" + ex.Message, 3000);
            }
        }


    }
}
