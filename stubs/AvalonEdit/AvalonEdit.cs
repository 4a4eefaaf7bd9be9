// Stand-in for AvalonEdit (assembly ICSharpCode.AvalonEdit), which is not served here.
// Each part that uses the editor adds the members it calls, on plain WPF controls: the editor's
// TextArea is a TextBox shown in a ScrollViewer named PART_ScrollViewer (as the real template
// names it), and the completion window is a borderless Window holding a ListBox.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    public partial class TextEditor : Control
    {
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = ScrollViewer.HorizontalScrollBarVisibilityProperty.AddOwner(typeof(TextEditor));
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = ScrollViewer.VerticalScrollBarVisibilityProperty.AddOwner(typeof(TextEditor));

        public TextEditor()
        {
            var sv = new FrameworkElementFactory(typeof(ScrollViewer), "PART_ScrollViewer");
            sv.SetBinding(ContentControl.ContentProperty, new Binding("TextArea") { RelativeSource = RelativeSource.TemplatedParent });
            sv.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, new TemplateBindingExtension(HorizontalScrollBarVisibilityProperty));
            sv.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, new TemplateBindingExtension(VerticalScrollBarVisibilityProperty));
            Template = new ControlTemplate(typeof(TextEditor)) { VisualTree = sv };
        }

        public TextArea TextArea { get; } = new TextArea();
        public string Text { get => TextArea.Text; set => TextArea.Text = value; }
        public bool IsReadOnly { get => TextArea.IsReadOnly; set => TextArea.IsReadOnly = value; }
        public int SelectionStart { get => TextArea.SelectionStart; set => TextArea.SelectionStart = value; }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (e.NewFocus == this) TextArea.Focus();
        }
    }
}

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>The text input: TextEntering before a typed text goes in (Handled blocks it), TextEntered after.</summary>
    public partial class TextArea : TextBox
    {
        public event TextCompositionEventHandler TextEntering;
        public event TextCompositionEventHandler TextEntered;

        public TextArea()
        {
            Document = new TextDocument(this);
            BorderThickness = new Thickness(0);
            PreviewTextInput += (s, e) => TextEntering?.Invoke(this, e);
            AddHandler(TextInputEvent, new TextCompositionEventHandler((s, e) => TextEntered?.Invoke(this, e)), true);
        }

        /// <summary>
        /// There is one read-only document per text area. In AvalonEdit, a text area's Document can
        /// be set to another document.
        /// </summary>
        public TextDocument Document { get; }
    }
}

namespace ICSharpCode.AvalonEdit.Document
{
    public interface ISegment
    {
        int Offset { get; }
        int Length { get; }
        int EndOffset { get; }
    }

    public partial class TextDocument
    {
        readonly TextArea area;
        internal TextDocument(TextArea area) { this.area = area; }

        public void Replace(ISegment segment, string text)
        {
            Replace(segment.Offset, segment.Length, text);
            area.CaretIndex = segment.Offset + text.Length;
        }
    }
}

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    /// <summary>An entry of the completion list, shown by its Content.</summary>
    public interface ICompletionData
    {
        object Content { get; }
        void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs);
    }

    /// <summary>
    /// This is a plain ListBox over CompletionData, so every item stays listed. AvalonEdit's
    /// CompletionList filters its items by the typed text.
    /// </summary>
    public class CompletionList : ListBox
    {
        public CompletionList()
        {
            ItemsSource = CompletionData;
            DisplayMemberPath = "Content";
        }

        public IList<ICompletionData> CompletionData { get; } = new ObservableCollection<ICompletionData>();

        public event EventHandler InsertionRequested;

        public void RequestInsertion(EventArgs e) { InsertionRequested?.Invoke(this, e); }
    }

    /// <summary>
    /// Lists CompletionData under the caret. The chosen item replaces the text typed since the
    /// window opened (from the caret offset at opening to the caret now).
    /// </summary>
    public class CompletionWindow : Window
    {
        readonly TextArea textArea;
        readonly int startOffset;

        /// <summary>
        /// Unlike AvalonEdit's completion window, this one does not close when the caret leaves the
        /// typed range or the editor loses focus. It closes on insertion, on Escape, or when Close
        /// is called.
        /// </summary>
        public CompletionWindow(TextArea textArea)
        {
            this.textArea = textArea;
            startOffset = textArea.CaretIndex;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            ShowActivated = false;
            SizeToContent = SizeToContent.WidthAndHeight;
            MaxHeight = 200;
            Owner = GetWindow(textArea);
            Content = CompletionList;
            Point p = textArea.PointToScreen(textArea.GetRectFromCharacterIndex(startOffset).BottomLeft);
            Left = p.X;
            Top = p.Y;
            CompletionList.InsertionRequested += (s, e) =>
            {
                if (CompletionList.SelectedItem is ICompletionData item)
                    item.Complete(textArea, new Segment(startOffset, Math.Max(startOffset, textArea.CaretIndex)), e);
                Close();
            };
            CompletionList.MouseDoubleClick += (s, e) => CompletionList.RequestInsertion(e);
            textArea.PreviewKeyDown += TextArea_PreviewKeyDown;
            Closed += (s, e) => textArea.PreviewKeyDown -= TextArea_PreviewKeyDown;
            Loaded += (s, e) => CompletionList.SelectedIndex = 0;
        }

        public CompletionList CompletionList { get; } = new CompletionList();

        public void SetColor(Brush background, Brush foreground)
        {
            CompletionList.Background = background;
            CompletionList.Foreground = foreground;
        }

        /// <summary>
        /// Only Return, Tab, Escape, Up and Down are handled here. AvalonEdit's list also moves
        /// with PageUp, PageDown, Home and End.
        /// </summary>
        void TextArea_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                case Key.Tab:
                    CompletionList.RequestInsertion(e);
                    e.Handled = true;
                    break;
                case Key.Escape:
                    Close();
                    e.Handled = true;
                    break;
                case Key.Up:
                case Key.Down:
                    int i = CompletionList.SelectedIndex + (e.Key == Key.Up ? -1 : 1);
                    if (i >= 0 && i < CompletionList.Items.Count) CompletionList.SelectedIndex = i;
                    e.Handled = true;
                    break;
            }
        }

        sealed class Segment : ISegment
        {
            public Segment(int offset, int endOffset) { Offset = offset; EndOffset = endOffset; }
            public int Offset { get; }
            public int EndOffset { get; }
            public int Length => EndOffset - Offset;
        }
    }
}
