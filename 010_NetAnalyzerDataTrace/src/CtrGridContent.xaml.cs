/*
 * A WPF user control whose code only loads its XAML layout when constructed; it holds no other
 * logic.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.DataTrace
{
    /// <summary>
    /// CtrGridContent.xaml 的交互逻辑
    /// </summary>
    public partial class CtrGridContent : UserControl
    {
        public CtrGridContent()
        {
            InitializeComponent();
        }
    }
}
