/*
 * ICMP/IGMP statistics bar: the constructor only builds the XAML-defined content and loads no
 * data.
 */
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// CtrIcmpIgmpBar.xaml 的交互逻辑
    /// </summary>
    public partial class CtrIcmpIgmpBar : UserControl
    {
        public CtrIcmpIgmpBar()
        {
            InitializeComponent();
        }
    }
}
