/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content, with no
 * logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Components.EvalRun.DynamicParameter
{
    /// <summary>
    /// CtrText.xaml 的交互逻辑
    /// </summary>
    public partial class CtrText : UserControl
    {
        public CtrText()
        {
            InitializeComponent();
        }
    }
}
