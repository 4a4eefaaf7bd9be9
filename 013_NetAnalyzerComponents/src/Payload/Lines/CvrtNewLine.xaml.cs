/*
 * A user control with no logic beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Components.Payload.Lines
{
    /// <summary>
    /// CvrtNewLine.xaml 的交互逻辑
    /// </summary>
    public partial class CvrtNewLine : UserControl
    {
        public CvrtNewLine()
        {
            InitializeComponent();
        }
    }
}
