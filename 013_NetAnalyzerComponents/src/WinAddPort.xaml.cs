using Fluent;
using System.Windows;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// Asks WinPortEditor's new port; the caller reads txtPort and checks it.
    /// </summary>
    public partial class WinAddPort : RibbonWindow
    {
        public WinAddPort()
        {
            InitializeComponent();
            txtPort.Focus();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
