/*
 * Report bar control with no behaviour of its own beyond loading its XAML layout.
 */
using System.Windows.Controls;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// CtrOtherBar.xaml 的交互逻辑
    /// </summary>
    public partial class CtrOtherBar : UserControl
    {
        public CtrOtherBar()
        {
            InitializeComponent();
        }
    }
}
