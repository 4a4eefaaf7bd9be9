/*
 * A window whose constructor only loads its XAML layout; no further behavior is defined here.
 */
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Components.SSH
{
    /// <summary>
    /// WinSFTPScan.xaml 的交互逻辑
    /// </summary>
    public partial class WinSFTPScan : Window
    {
        public WinSFTPScan()
        {
            InitializeComponent();
        }
    }
}
