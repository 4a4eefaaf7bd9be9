// Stand-in for the obfuscator's string decoder StringTable.StringLookup that part 019
// (NetAnalyzer.Unitls: MarkupRules, SafeHtmlParser) calls.
// It decodes nothing: every lookup returns an empty string.
namespace StringTable
{
    internal static class StringLookup
    {
        public static string NMFJu5H1gW(int index)
        {
            return string.Empty;
        }
    }
}
