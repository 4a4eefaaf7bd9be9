/*
 * A WPF user control whose code only loads its XAML layout in the constructor; it adds no logic of
 * its own.
 */
using ICSharpCode.AvalonEdit.Document;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.DataTrace
{
    /// <summary>
    /// CtrCodeMap.xaml 的交互逻辑
    /// </summary>
    public partial class CtrCodeMap : UserControl
    {
        public CtrCodeMap()
        {
            InitializeComponent();
        }
    }
}
