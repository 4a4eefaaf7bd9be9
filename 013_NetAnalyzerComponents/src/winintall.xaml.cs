/*
 * Modal confirmation window. Both buttons take the configured header theme colours and set
 * DialogResult to true or false. In WPF that closes a window opened with ShowDialog.
 */
using Fluent;
using static NetAnalyzer.Unitls.Config;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// WinIntall.xaml 的交互逻辑
    /// </summary>
    public partial class WinIntall : RibbonWindow
    {

        public WinIntall()
        {
            InitializeComponent();
            btnOK.Background = btnCancel.Background = new SolidColorBrush(Theme.Header_BackGround);
            btnOK.Foreground = btnCancel.Foreground = new SolidColorBrush(Theme.Header_ForeGround);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
