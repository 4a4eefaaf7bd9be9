/*
 * Builds a text report on a button click: the number of packets in
 * PacketCaptureManager.CurrPacketList and, if a packet is selected, its bytes as rows of hex. The
 * report is shown in txtInfo and also passed to Ex.Log.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using NetAnalyzer.API;
using NetAnalyzer.Core;

namespace MyFirstPlugs
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void BtnLoad_Click(object sender, RoutedEventArgs e)
        {
            StringBuilder sb=new StringBuilder();
            sb.AppendLine("当前数据包："+(from p in PacketCaptureManager.CurrPacketList select p).Count().ToString());
            // With no selected packet, only the count line is shown.
            if(PacketCaptureManager.CurrSelectedPacket==null)
                Ex.Log("未找到当前选中的数据");
            else
            {
                sb.AppendLine("当前选中的数据包：\r\n" + Print(PacketCaptureManager.CurrSelectedPacket.Data));
            }
            this.txtInfo.Text = sb.ToString();
            Ex.Log("控制台数据\r\n" + sb.ToString());
        }

        private string Print(byte[] data)
        {
            // Null data yields an empty string, so only the heading line for the selected packet
            // appears.
            if (data == null)
                return "";
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                sb.Append(data[i].ToString("X2") + " ");//使用X2,数字显示为大写的16进制
                // A line break follows every eighth byte; for 10 bytes, the first line holds 8 and
                // the second holds 2.
                if (i % 8 == 7)
                    sb.AppendLine(); //每8个换行
            }
            return sb.ToString();
        }
    }
}
