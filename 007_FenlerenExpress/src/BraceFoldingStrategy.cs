/*
 * Builds AvalonEdit fold regions from matching brace pairs and passes them to a FoldingManager.
 * UpdateFoldings goes through the TextDocument overload, which always reports -1 as the error
 * offset and hands off to the ITextSource scan that does the matching.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Document;

namespace FenlerenExpress
{
    public class BraceFoldingStrategy
    {
        public char OpeningBrace { get; set; }
        public char ClosingBrace { get; set; }

        public BraceFoldingStrategy() : base()
        {
            this.OpeningBrace = '{';
            this.ClosingBrace = '}';
        }
        public void UpdateFoldings(FoldingManager manager, TextDocument document)
        {
            int firstErrorOffset;
            IEnumerable<NewFolding> newFoldings = CreateNewFoldings(document, out firstErrorOffset);
            manager.UpdateFoldings(newFoldings, firstErrorOffset);
        }
        public IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            firstErrorOffset = -1;
            return CreateNewFoldings(document);
        }
        public IEnumerable<NewFolding> CreateNewFoldings(ITextSource document)
        {
            List<NewFolding> newFoldings = new List<NewFolding>();

            // Holds the offsets of unmatched opening braces, with the innermost on top, so each
            // closing brace pairs with the nearest open one.
            Stack<int> startOffsets = new Stack<int>();
            int lastNewLineOffset = 0;
            char openingBrace = this.OpeningBrace;
            char closingBrace = this.ClosingBrace;
            for (int i = 0; i < document.TextLength; i++)
            {
                char c = document.GetCharAt(i);
                if (c == openingBrace)
                {
                    startOffsets.Push(i);
                }
                else if (c == closingBrace && startOffsets.Count > 0)
                {
                    // A closing brace with an empty stack is skipped, and any opening braces still
                    // on the stack at the end give no fold.
                    int startOffset = startOffsets.Pop();
                    // don't fold if opening and closing brace are on the same line
                    if (startOffset < lastNewLineOffset)
                    {
                        // For the text "{\n}", the newline sets lastNewLineOffset to 2. The brace
                        // at offset 2 then pops offset 0, and since 0 < 2 the fold spans offsets 0
                        // to 3, end-exclusive.
                        newFoldings.Add(new NewFolding(startOffset, i + 1));
                    }
                }
                else if (c == '\n' || c == '\r')
                {
                    lastNewLineOffset = i + 1;
                }
            }
            // Inner blocks close first, so folds are added innermost first and must be sorted by
            // start offset.
            newFoldings.Sort(delegate (NewFolding a, NewFolding b) { return a.StartOffset.CompareTo(b.StartOffset); });
            return newFoldings;
        }
    }
}
