/*
 * Shows ARP statistics for one host. DisplayData writes the text from ArpInfo into txtStatis and
 * passes the same item to the ArpHost map control. ArpInfo lays out the item's IP, MAC, request
 * counts and reply hosts as fixed-width columns.
 */
using NetAnalyzer.Core;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// CtrArpBar.xaml 的交互逻辑
    /// </summary>
    public partial class CtrArpBar : UserControl
    {
        public CtrArpBar()
        {
            InitializeComponent();
        }
        public void DisplayData(PacketArpItem item)
        {
            txtStatis.Text = ArpInfo(item);
            ArpHost.LoadHostMap(item);
        }

        /// <summary>
        /// Request entries fill 24-character columns, five per row, with a break after indices 4, 9
        /// and so on. Reply entries fill 36-character columns, four per row. PadRight never
        /// truncates, so a longer entry makes its row wider.
        /// </summary>
        public string ArpInfo(PacketArpItem item)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("IP地址：" + item.Ip + "  MAC地址：" + item.Mac);
            sb.AppendLine("总请求次数：" + item.RequestList.Count.ToString() + " ");
            int i = 0;
            foreach(KeyValuePair<string, int> p in item.RequestList)
            {
                sb.Append(string.Format("{0}({1}次)", p.Key, p.Value).PadRight(24, ' '));
                if(i % 5 == 4)
                {
                    sb.AppendLine();
                }
                i++;
            }
            // The leading line break closes an unfinished request row; when the request count is a
            // multiple of five it leaves a blank line instead.
            sb.AppendLine("\r\n总回复个数：" + item.ReplyList.Count.ToString());
            i = 0;
            foreach (KeyValuePair<string, PacketArpItem> p in item.ReplyList)
            {
                sb.Append((p.Value.Ip + "(" + p.Value.Mac + ")").PadRight(36, ' '));
                if (i % 4 == 3)
                {
                    sb.AppendLine();
                }
                i++;
            }
            return sb.ToString();
        }
    }
}
