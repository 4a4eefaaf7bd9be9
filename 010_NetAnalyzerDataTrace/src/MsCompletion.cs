/*
 * Supplies one AvalonEdit code-completion entry. Its list label is Text, and picking it inserts
 * Text followed by DefaultValue.
 */
using System;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit;
using System.Windows.Media.Imaging;

namespace NetAnalyzer.DataTrace
{
    public class MsCompletion : ICompletionData
    {
        public MsCompletion(string text, string defaultValue, string desc)
        {
            this.Text = text;
            this.DefaultValue = defaultValue;
            this.Description = desc;
        }
        public System.Windows.Media.ImageSource Image
        {
            // A new bitmap is built from the DataTrace assembly's resources on every read rather
            // than cached.
            get { return new BitmapImage(new Uri("pack://application:,,,/DataTrace;component/Resources/15.png", UriKind.Absolute)); }
        }
        public string Text { get; private set; }

        public string DefaultValue { get; private set; }

        public object Content
        {
            get { return this.Text; }
        }

        public object Description { get; private set; }

        /// <summary>
        /// Every entry reports the same priority, 0.
        /// </summary>
        public double Priority { get { return 0; } }

        public void Complete(TextArea textArea, ISegment completionSegment,
            EventArgs insertionRequestEventArgs)
        {
            // This replaces the typed segment: typing le and picking an entry with Text len and
            // DefaultValue () leaves len() in the document.
            textArea.Document.Replace(completionSegment, this.Text + this.DefaultValue);
        }
    }
}
