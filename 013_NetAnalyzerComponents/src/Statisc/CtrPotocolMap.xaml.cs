/*
 * Code-behind for a user control whose only logic is loading its XAML layout in the constructor.
 */
using NetAnalyzer.Unitls;
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Components.Statisc
{
    /// <summary>
    /// CtrPotocolMap.xaml 的交互逻辑
    /// </summary>
    public partial class CtrPotocolMap : UserControl
    {
        public CtrPotocolMap()
        {
            InitializeComponent();
        }
    }
}
