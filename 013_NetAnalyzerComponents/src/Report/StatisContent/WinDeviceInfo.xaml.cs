/*
 * Ribbon-style window that loads its layout. It then paints the device-info text box with the
 * background and foreground colours from the configured theme, read once at construction.
 */
using Fluent;
using System.Windows.Controls;
using System.Windows.Media;

namespace NetAnalyzer.Components.Report.StatisContent
{
    /// <summary>
    /// WinDeviceInfo.xaml 的交互逻辑
    /// </summary>
    public partial class WinDeviceInfo : RibbonWindow
    {
        public WinDeviceInfo()
        {
            InitializeComponent();
            this.txtDevInfo.Background = new SolidColorBrush(Unitls.Config.Theme.General_Background);
            this.txtDevInfo.Foreground = new SolidColorBrush(Unitls.Config.Theme.General_Foreground);
        }
    }
}
