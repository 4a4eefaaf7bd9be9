/*
 * Code-behind that only loads the control's XAML layout and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Components.Fenleren
{
    /// <summary>
    /// CtrFenlerenDocument.xaml 的交互逻辑
    /// </summary>
    public partial class CtrFenlerenDocument : UserControl
    {
        public CtrFenlerenDocument()
        {
            InitializeComponent();
        }
    }
}
