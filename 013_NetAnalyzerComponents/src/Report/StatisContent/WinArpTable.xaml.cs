/*
 * Window code-behind whose only logic is loading its XAML-defined layout.
 */
using System.Windows;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// WinArpTable.xaml 的交互逻辑
    /// </summary>
    public partial class WinArpTable : Window
    {
        public WinArpTable()
        {
            InitializeComponent();
        }
    }
}
