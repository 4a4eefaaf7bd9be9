// Stand-in for AvalonEdit (assembly ICSharpCode.AvalonEdit): the members the MangoScript editors
// (parts 007, 008, 010) call, on the TextBox of AvalonEdit.cs. Offsets, lines and selections work
// on the text; the display options, the indentation strategy and the foldings are kept but the
// TextBox neither draws nor applies them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Indentation;

namespace ICSharpCode.AvalonEdit
{
    public class TextEditorOptions
    {
        public bool AllowScrollBelowDocument { get; set; }
        public bool AllowToggleOverstrikeMode { get; set; }
        public bool ConvertTabsToSpaces { get; set; }
        public bool HighlightCurrentLine { get; set; }
        public bool ShowSpaces { get; set; }
        public bool ShowEndOfLine { get; set; }
    }

    public partial class TextEditor
    {
        public TextEditorOptions Options { get; } = new TextEditorOptions();
        public bool ShowLineNumbers { get; set; }
        public TextDocument Document => TextArea.Document;
        /// <summary>
        /// Removing a handler does nothing here, so a handler once added keeps running;
        /// AvalonEdit's TextChanged removes it.
        /// </summary>
        public event EventHandler TextChanged { add => TextArea.TextChanged += new TextChangedEventHandler(value); remove { } }
        public string SelectedText { get => TextArea.SelectedText; set => TextArea.SelectedText = value; }
        public int SelectionLength { get => TextArea.SelectionLength; set => TextArea.SelectionLength = value; }
        public int CaretOffset { get => TextArea.CaretIndex; set => TextArea.CaretIndex = value; }

        public void Select(int start, int length)
        {
            // a selection made from a find panel stays visible while the panel has the focus
            TextArea.IsInactiveSelectionHighlightEnabled = true;
            TextArea.Select(start, length);
        }

        public void ScrollTo(int line, int column) =>
            TextArea.BringIntoView(TextArea.GetRectFromCharacterIndex(Document.GetOffset(line, column)));

        public void Paste() => TextArea.Paste();
        public void Copy() => TextArea.Copy();
        public void Cut() => TextArea.Cut();
        public void SelectAll() => TextArea.SelectAll();
        public bool Undo() => TextArea.Undo();
        public bool Redo() => TextArea.Redo();
        public void BeginChange() => TextArea.BeginChange();
        public void EndChange() => TextArea.EndChange();
    }
}

namespace ICSharpCode.AvalonEdit.Editing
{
    public partial class TextArea
    {
        public IIndentationStrategy IndentationStrategy { get; set; }
    }
}

namespace ICSharpCode.AvalonEdit.Indentation
{
    public interface IIndentationStrategy { }
}

namespace ICSharpCode.AvalonEdit.Indentation.CSharp
{
    public class CSharpIndentationStrategy : IIndentationStrategy
    {
        public CSharpIndentationStrategy(TextEditorOptions options) { }
    }
}

namespace ICSharpCode.AvalonEdit.Document
{
    public interface ITextSource
    {
        int TextLength { get; }
        char GetCharAt(int offset);
    }

    /// <summary>1-based line and column.</summary>
    public struct TextLocation
    {
        public TextLocation(int line, int column) { Line = line; Column = column; }
        public int Line { get; }
        public int Column { get; }
    }

    /// <summary>A line without its line break.</summary>
    public class DocumentLine : ISegment
    {
        internal DocumentLine(int offset, int endOffset) { Offset = offset; EndOffset = endOffset; }
        public int Offset { get; }
        public int EndOffset { get; }
        public int Length => EndOffset - Offset;
    }

    public partial class TextDocument : ITextSource
    {
        public int TextLength => area.Text.Length;
        public char GetCharAt(int offset) => area.Text[offset];
        public string GetText(int offset, int length) => area.Text.Substring(offset, length);
        public string GetText(ISegment segment) => GetText(segment.Offset, segment.Length);

        /// <summary>
        /// This goes through the TextBox selection, so the selection and caret move to the replaced
        /// range. AvalonEdit's Replace edits the document without selecting it.
        /// </summary>
        public void Replace(int offset, int length, string text)
        {
            area.Select(offset, length);
            area.SelectedText = text;
        }

        public DocumentLine GetLineByOffset(int offset)
        {
            string text = area.Text;
            // Only '\n' starts a line here, though a lone '\r' ends one. AvalonEdit treats '\r',
            // '\n' and "\r\n" alike as line breaks, also when counting lines in GetLocation.
            int start = offset == 0 ? 0 : text.LastIndexOf('\n', offset - 1) + 1;
            int end = text.IndexOfAny(new[] { '\r', '\n' }, start);
            return new DocumentLine(start, end < 0 ? text.Length : end);
        }

        public TextLocation GetLocation(int offset)
        {
            DocumentLine line = GetLineByOffset(offset);
            return new TextLocation(area.Text.Take(line.Offset).Count(c => c == '\n') + 1, offset - line.Offset + 1);
        }

        /// <summary>
        /// AvalonEdit's GetOffset throws for a line out of range and clamps the column to the line.
        /// This does neither: a column past the end runs into the next line.
        /// </summary>
        internal int GetOffset(int line, int column)
        {
            int offset = 0;
            for (int i = 1; i < line; i++) offset = area.Text.IndexOf('\n', offset) + 1;
            return offset + column - 1;
        }
    }
}

namespace ICSharpCode.AvalonEdit.Folding
{
    public class NewFolding
    {
        public NewFolding(int start, int end) { StartOffset = start; EndOffset = end; }
        public int StartOffset { get; }
        public int EndOffset { get; }
    }

    /// <summary>Keeps the foldings of a text area; the TextBox shows the text unfolded.</summary>
    public class FoldingManager
    {
        List<NewFolding> foldings = new List<NewFolding>();
        public static FoldingManager Install(TextArea textArea) => new FoldingManager();
        public static void Uninstall(FoldingManager manager) => manager.foldings.Clear();
        /// <summary>
        /// firstErrorOffset is ignored here, while AvalonEdit keeps the existing foldings after
        /// that offset.
        /// </summary>
        public void UpdateFoldings(IEnumerable<NewFolding> newFoldings, int firstErrorOffset) => foldings = newFoldings.ToList();
    }
}
