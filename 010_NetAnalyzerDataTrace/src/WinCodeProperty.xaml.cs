/*
 * Plain window with no code beyond loading its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.DataTrace
{
    /// <summary>
    /// WinCodeProperty.xaml 的交互逻辑
    /// </summary>
    public partial class WinCodeProperty : Window
    {
        public WinCodeProperty()
        {
            InitializeComponent();
        }
    }
}
