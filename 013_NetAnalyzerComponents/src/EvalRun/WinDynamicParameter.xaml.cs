/*
 * Window that only loads its XAML-defined layout and has no logic of its own.
 */
using System.Windows;

namespace NetAnalyzer.Components.EvalRun
{
    /// <summary>
    /// WinDynamicParameter.xaml 的交互逻辑
    /// </summary>
    public partial class WinDynamicParameter : Window
    {
        public WinDynamicParameter()
        {
            InitializeComponent();
        }
    }
}
