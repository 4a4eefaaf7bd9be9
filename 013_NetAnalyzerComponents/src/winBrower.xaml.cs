/*
 * Minimal window that shows an HTML string in a hosted WebBrowser control and cancels any new
 * window the page tries to open.
 */
using System.ComponentModel;
using System.Windows;
using SWF=System.Windows.Forms;

using static NetAnalyzer.Unitls.Config;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// winBrower.xaml 的交互逻辑
    /// </summary>
    public partial class WinBrower : Window
    {
        public WinBrower()
        {
            InitializeComponent();
        }

        public void LoadHTML(string html)
        {
            webDoc.DocumentText = html;
            webDoc.Document.Encoding = "UTF-8";
        }

        private void webDoc_NewWindow(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }
    }
}
