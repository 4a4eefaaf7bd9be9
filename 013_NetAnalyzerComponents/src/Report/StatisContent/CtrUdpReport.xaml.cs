/*
 * Code-behind for a user control whose only logic is loading its XAML layout.
 */
using System.Windows.Controls;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// CtrUdpReport.xaml 的交互逻辑
    /// </summary>
    public partial class CtrUdpReport : UserControl
    {
        public CtrUdpReport()
        {
            InitializeComponent();
        }
    }
}
