using NetAnalyzer.Components.Payload.Lines;

namespace NetAnalyzer.Components.Filter
{
    /// <summary>
    /// A filter keyword offered by WinFilter's completion list: shown, described and put in place of
    /// the typed text as it is.
    /// </summary>
    public class FilterItem : AutonCompletionItem
    {
        public FilterItem(string text) : base(text, text, text, null) { }
    }
}
