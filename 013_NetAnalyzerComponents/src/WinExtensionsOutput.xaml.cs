/*
 * Collects messages raised by Ex.ExtensionLoadOutput in a themed rich text box, adding one
 * paragraph per event with its color chosen by message type.
 */
using Fluent;
using NetAnalyzer.API;
using static NetAnalyzer.Unitls.Config;
using System.Windows.Documents;
using System.Windows.Media;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// WinExtensionsOutput.xaml 的交互逻辑
    /// </summary>
    public partial class WinExtensionsOutput : RibbonWindow
    {
        public WinExtensionsOutput()
        {
            InitializeComponent();

            txtOutput.Background = new SolidColorBrush(Theme.General_Background);
            txtOutput.Foreground = new SolidColorBrush(Theme.General_Foreground);

            // Subscribed in the constructor, so only messages raised after this window is created
            // appear in it.
            Ex.ExtensionLoadOutput += ExtensionsManager_ExtensionLoadOutput;
        }

        private void ExtensionsManager_ExtensionLoadOutput(object sender, ExtensionEventArgs e)
        {
            Paragraph paragraph = new Paragraph();
            // A zero margin keeps successive paragraphs packed tightly, with only the small
            // padding between them.
            paragraph.Margin = new System.Windows.Thickness(0);
            paragraph.Padding = new System.Windows.Thickness(2);

            // Error is red, Warning is orange, and every other type uses the theme foreground.
            switch (e.ExtensionType)
            {
                case ExtensionMessageType.Error:
                    paragraph.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                    break;
                case ExtensionMessageType.Warning:
                    paragraph.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Orange);
                    break;
                default:
                    paragraph.Foreground = new SolidColorBrush(Theme.General_Foreground);
                    break;
            }

            // Without a file name only the message is shown; with one, the name, file and message
            // go on separate lines followed by a dashed rule that separates entries.
            if (string.IsNullOrEmpty(e.FileName))
            {
                Run run = new Run(e.Message);
                paragraph.Inlines.Add(run);
            }
            else
            {
                Run run = new Run(e.Name + "\r\n" + e.FileName + "\r\n" + e.Message + "\r\n------------------------------------");
                paragraph.Inlines.Add(run);
            }


            // Appended at the end, so entries read in the order the events arrived.
            txtOutput.Document.Blocks.Add(paragraph);
        }
    }
}
