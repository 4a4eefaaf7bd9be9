/*
 * A back cover control; its constructor only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// BackCover.xaml 的交互逻辑
    /// </summary>
    public partial class BackCover : UserControl
    {
        public BackCover()
        {
            InitializeComponent();
        }
    }
}
