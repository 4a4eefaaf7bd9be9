/*
 * Supplies one entry for an AvalonEdit completion list. The constructor stores the display text,
 * the text to insert, an image and a description, and computes FoucsStr once from the default
 * value through ExpressTools.GetFocusStr. When the user picks the entry, Complete writes
 * DefaultValue over the typed segment and then hands FoucsStr to the caller's DoFoucsText
 * callback.
 */
using System;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using Tools = FenlerenExpress.ExpressTools;

namespace FenlerenExpress {
    public class AutonCompletionItem : ICompletionData {
        public AutonCompletionItem(string text, string defaultValue, string desc, ImageSource img, System.Action<string> doFoucs) {
            this.Text = text;
            this.DefaultValue = defaultValue;
            this.FoucsStr = Tools.GetFocusStr(defaultValue);
            this.Description = desc;
            this.Image = img;
            this.DoFoucsText = doFoucs;
        }


        public ImageSource Image {
            get; set;
        }


        public string Text {
            get;
            private set;
        }


        public string DefaultValue {
            get; private set;
        }
        public string FoucsStr {
            get; private set;
        }


        public object Content {
            get {
                return this.Text;
            }
        }


        public object Description {
            get;
            private set;
        }

        public double Priority {
            get {
                return 0.0;
            }
        }

        public System.Action<string> DoFoucsText;

        public void Complete(TextArea textArea, ISegment completionSegment,
            EventArgs insertionRequestEventArgs) {
            textArea.Document.Replace(completionSegment, this.DefaultValue);
            // The callback runs only for a non-empty FoucsStr, so DoFoucsText must be set whenever
            // GetFocusStr yields text for the default value.
            if(!string.IsNullOrEmpty(FoucsStr))
                DoFoucsText(FoucsStr);
        }
    }
}
