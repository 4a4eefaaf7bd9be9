/*
 * Finds a string in a WPF FlowDocument, ignoring case, by stepping forward or backward from a
 * stored TextPointer. The pointer starts at ContentStart. FindNext and FindPrev pass it by ref to
 * GetTextRangeFromPosition, which moves it, so each call carries on from where the last one
 * stopped; ResetPosition and the CurrentPosition setter move it directly. Matching is done within
 * one text run at a time, so text split across two runs is not matched.
 */
using System;
using System.Windows.Documents;
namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// Find类，此类可将指定的RichTextBox实现文本查找功能
    /// </summary>
    public sealed class FindManager
    {
        /// <summary>
        /// WPF富文本框控件所持有的文本对象
        /// </summary>
        private FlowDocument textInfo;

        /// <summary>
        /// 当前匹配的索引值
        /// </summary>
        private TextPointer currentPosition;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="inputDocument"></param>
        public FindManager(FlowDocument inputDocument)
        {
            // Rejecting null here means textInfo and currentPosition are never null afterwards.
            if (inputDocument == null)
            {
                throw new ArgumentNullException("inputDocument");
            }

            this.textInfo = inputDocument;
            this.currentPosition = inputDocument.ContentStart;
        }

        /// <summary>
        /// 当前的查找的索引值
        /// </summary>
        public TextPointer CurrentPosition
        {
            get
            {
                return this.currentPosition;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("CurrentPosition");
                }

                // Only pointers from ContentStart to ContentEnd inclusive are accepted as the
                // search cursor.
                if (value.CompareTo(this.textInfo.ContentStart) < 0 ||
                    value.CompareTo(this.textInfo.ContentEnd) > 0)
                {
                    throw new ArgumentOutOfRangeException("CurrentPosition");
                }

                this.currentPosition = value;
            }
        }

        /// <summary>
        /// 重置索引位置
        /// </summary>
        public void ResetPosition()
        {
            this.currentPosition = this.textInfo.ContentStart;
        }

        /// <summary>
        /// 查找指定文本的下一个匹配项
        /// </summary>
        /// <param name="input">要查找的文本</param>
        /// <returns></returns>
        public TextRange FindNext(string input)
        {
            // After a match the cursor sits just past it. In "abcabc", searching "bc" first
            // returns offsets 1 to 3 and leaves the cursor at 3, so the next call finds offsets 4
            // to 6.
            TextRange range = GetTextRangeFromPosition(ref this.currentPosition, input, LogicalDirection.Forward);
            return range;
        }

        /// <summary>
        /// 查找指定文本的上一个匹配项
        /// </summary>
        /// <param name="input">要查找的文本</param>
        /// <returns></returns>
        public TextRange FindPrev(string input)
        {
            // Searching backward leaves the cursor at the start of the match, so repeated calls
            // walk to earlier occurrences. A FindPrev right after a FindNext returns the same
            // match again.
            TextRange range = this.GetTextRangeFromPosition(ref this.currentPosition, input, LogicalDirection.Backward);
            return range;
        }

        /// <summary>
        /// 从指定位置开始查找匹配的文本范围
        /// </summary>
        /// <param name="position">用于匹配的文本指针</param>
        /// <param name="input">要查找的文本</param>
        /// <param name="Direction">表示文档内容中的可能逻辑位置</param>
        /// <returns></returns>
        public TextRange GetTextRangeFromPosition(ref TextPointer position, string input, LogicalDirection Direction)
        {
            TextRange range = null;
            // The loop stops on a match, at the document edge in the search direction, or when no
            // further context position exists. When nothing is found the range stays null and the
            // cursor stays at that edge, so later searches in the same direction return null until
            // the cursor is reset.
            while (position != null)
            {
                if (position.CompareTo(this.textInfo.ContentEnd) == 0 && Direction == LogicalDirection.Forward)
                {
                    break;
                }

                if (position.CompareTo(this.textInfo.ContentStart) == 0 && Direction == LogicalDirection.Backward)
                {
                    break;
                }

                // Only text runs are searched; element boundaries and embedded objects are stepped
                // over one context at a time.
                if (position.GetPointerContext(Direction) == TextPointerContext.Text)
                {
                    string textrun = position.GetTextInRun(Direction);
                    // Case is ignored using the current culture. An empty input matches and
                    // gives an empty range.
                    int findindex = Direction == LogicalDirection.Forward
                        ? textrun.IndexOf(input, StringComparison.CurrentCultureIgnoreCase)
                        : textrun.LastIndexOf(input, StringComparison.CurrentCultureIgnoreCase);
                    if (findindex >= 0)
                    {
                        // Going backward, the run is the text before the pointer. For "hello
                        // world" (11 characters) and input "o", LastIndexOf gives 7, and the
                        // offset 7 − 11 = −4 lands just before the second "o".
                        position = position.GetPositionAtOffset(Direction == LogicalDirection.Forward ? findindex : findindex - textrun.Length);
                        // The match lies inside one run, so moving input.Length symbols from its
                        // start reaches its end.
                        TextPointer endpintBuffer = position.GetPositionAtOffset(input.Length);
                        range = new TextRange(position, endpintBuffer);
                        if (Direction == LogicalDirection.Forward)
                        {
                            position = position.GetPositionAtOffset(input.Length);
                        }
                        break;
                    }

                    // With no match in this run, the pointer skips the whole run in the search
                    // direction.
                    position = position.GetPositionAtOffset(Direction == LogicalDirection.Forward ? textrun.Length : -textrun.Length);
                }
                else
                {
                    position = position.GetNextContextPosition(Direction);
                }
            }

            return range;
        }
    }
}
