/*
 * A window with no behaviour beyond loading its XAML layout in the constructor.
 */
using System.Windows;

namespace NetAnalyzer.ExTools
{
    /// <summary>
    /// WinCheckxaml.xaml 的交互逻辑
    /// </summary>
    public partial class WinCheckxaml : Window
    {
        public WinCheckxaml()
        {
            InitializeComponent();
        }
    }
}
