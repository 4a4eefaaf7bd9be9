/*
 * Window that shows a block of text passed in through LoadText and closes with a positive
 * DialogResult when OK is pressed.
 */
using Fluent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// winrecvrt.xaml 的交互逻辑
    /// </summary>
    public partial class WinReCvrt : Window
    {
        List<Run> runLst = new List<Run>();
        public WinReCvrt()
        {
            InitializeComponent();
        }

        internal void LoadRuns(List<Run> runs)
        {
           
        }

        /// <summary>
        /// Replaces, rather than appends to, the text in txtData.
        /// </summary>
        internal void LoadText(string v)
        {
            txtData.Text = v;
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
