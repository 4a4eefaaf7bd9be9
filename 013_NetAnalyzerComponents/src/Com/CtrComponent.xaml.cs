/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content, with no
 * state or logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;

namespace NetAnalyzer.Components.Com
{
    /// <summary>
    /// CtrComponent.xaml 的交互逻辑
    /// </summary>
    public partial class CtrComponent : UserControl
    {
        public CtrComponent()
        {
            InitializeComponent();
        }
    }
}
