/*
 * Code-behind for a WPF user control whose constructor only builds the XAML-defined layout; no
 * data is set here.
 */
using NetAnalyzer.Core;
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// CtrTcpReport.xaml 的交互逻辑
    /// </summary>
    public partial class CtrTcpReport : UserControl
    {
     

        public CtrTcpReport()
        {
            InitializeComponent();
        }
    }
}
