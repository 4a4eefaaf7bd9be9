/*
 * Code-behind for a WPF user control that only loads its XAML layout and holds no state.
 */
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// CtrRate.xaml 的交互逻辑
    /// </summary>
    public partial class CtrRate : UserControl
    {

        public CtrRate()
        {
            InitializeComponent();
        }
    }
}
