/*
 * User control with three text boxes, txtCmdName, txtGroupName and txtCode, all painted in the
 * general background and foreground colours of Config.Theme.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Components.EvalRun
{
    /// <summary>
    /// CtrCmdItem.xaml 的交互逻辑
    /// </summary>
    public partial class CtrCmdItem : UserControl
    {
        public CtrCmdItem()
        {
            InitializeComponent();

            // Must run after InitializeComponent, because the named text boxes only exist once the
            // XAML is loaded.
            this.ChangeTheme();
        }

        private void ChangeTheme()
        {
            this.txtCmdName.Background = this.txtGroupName.Background = this.txtCode.Background = new SolidColorBrush(Config.Theme.General_Background);
            this.txtCmdName.Foreground = this.txtGroupName.Foreground = this.txtCode.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
        }
    }
}
