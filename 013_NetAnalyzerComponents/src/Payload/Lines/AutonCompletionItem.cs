/*
 * An AvalonEdit completion entry. The list shows Text and the tooltip shows Description, but
 * committing the entry inserts DefaultValue, so the inserted text can differ from the label.
 */
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using System;
using System.Windows.Media;

namespace NetAnalyzer.Components.Payload.Lines
{
    public class AutonCompletionItem : ICompletionData
    {
        public AutonCompletionItem(string text, string defaultValue, string desc, ImageSource img)
        {
            Text = text;
            DefaultValue = defaultValue;
            Description = desc;
            Image = img;
        }
        public ImageSource Image { get; set; }

        public string Text { get; private set; }

        public string DefaultValue { get; private set; }

        // Use this property if you want to show a fancy UIElement in the list.
        public object Content
        {
            get { return this.Text; }
        }

        public object Description { get; private set; }

        /// <summary>
        /// Every item has the same priority, so none is preferred over another when several match.
        /// </summary>
        public double Priority { get { return 0; } }

        public void Complete(TextArea textArea, ISegment completionSegment,
            EventArgs insertionRequestEventArgs)
        {
            // Replaces the segment the completion window tracks with DefaultValue. CvrtHexLine
            // builds that value as name plus default, so a label "abc" can insert "abc(x)".
            textArea.Document.Replace(completionSegment, DefaultValue);
        }
    }
}
