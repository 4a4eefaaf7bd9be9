/*
 * A window that shows text as a coloured paragraph in a rich text box.
 */
using Fluent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using wf = System.Windows.Forms;
namespace NetAnalyzer.Components
{
    /// <summary>
    /// PayloadTextViewer.xaml 的交互逻辑
    /// </summary>
    public partial class PayloadTextViewer : Window
    {
        public PayloadTextViewer()
        {
            InitializeComponent();
        }
        /// <summary>
        /// A null model is ignored. Each call appends a new paragraph, so two calls show both
        /// texts.
        /// </summary>
        public void LoadData(TextModel content)
        {
            if (content == null)
                return;
            Paragraph text = new Paragraph();
            text.ForceCursor = true;
            text.Foreground = content.Brush;
            text.Inlines.Add(content.Text);
            this.txtEditer.Document.Blocks.Add(text);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            wf.SaveFileDialog sfile = new wf.SaveFileDialog();
            if (sfile.ShowDialog() == wf.DialogResult.OK)
            {
                
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
