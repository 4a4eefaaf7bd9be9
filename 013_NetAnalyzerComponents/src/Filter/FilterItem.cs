using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using System;
using System.Windows.Media;

namespace NetAnalyzer.Components.Filter
{
    /// <summary>
    /// A filter keyword offered by WinFilter's completion list; choosing it puts the keyword in
    /// place of the typed text.
    /// </summary>
    public class FilterItem : ICompletionData
    {
        public FilterItem(string text)
        {
            Text = text;
        }

        public ImageSource Image { get { return null; } }

        public string Text { get; private set; }

        public object Content { get { return Text; } }

        public object Description { get { return Text; } }

        public double Priority { get { return 0; } }

        public void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
        {
            textArea.Document.Replace(completionSegment, Text);
        }
    }
}
