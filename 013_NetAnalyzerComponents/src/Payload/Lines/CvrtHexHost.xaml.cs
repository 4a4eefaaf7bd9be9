/*
 * A user control whose only logic sets its own and LstHost's background and foreground from the
 * current theme.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NetAnalyzer.Components.Payload.Lines
{
    /// <summary>
    /// CvrtHexHost.xaml 的交互逻辑
    /// </summary>
    public partial class CvrtHexHost : UserControl
    {
        public CvrtHexHost()
        {
            InitializeComponent();
            // ChangeTheme must run after InitializeComponent, because LstHost exists only once the
            // XAML has loaded.
            ChangeTheme();
        }
        public void ChangeTheme()
        {
            this.LstHost.Background = this.Background = new System.Windows.Media.SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            this.LstHost.Foreground = this.Foreground = new System.Windows.Media.SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
        }
    }
}
