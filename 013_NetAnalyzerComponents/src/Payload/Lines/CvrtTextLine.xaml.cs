/*
 * User control with a header label and two text boxes, txtLine and txtBB, coloured from
 * Config.Theme when the control is built.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using NetAnalyzer.Unitls;

namespace NetAnalyzer.Components.Payload.Lines
{
    /// <summary>
    /// CvrtTextLine.xaml 的交互逻辑
    /// </summary>
    public partial class CvrtTextLine : UserControl
    {
        public CvrtTextLine()
        {
            InitializeComponent();

            this.ChangeTheme();
        }

        /// <summary>
        /// Because it is public, it can be called again to repaint from the current Config.Theme
        /// values. The header label gets only a background colour, not a foreground colour.
        /// </summary>
        public void ChangeTheme()
        {
            this.txtLine.Background = this.txtBB.Background =  new SolidColorBrush(Config.Theme.General_Background);
            this.labHead.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            this.txtLine.Foreground = this.txtBB.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
        }
    }
}
