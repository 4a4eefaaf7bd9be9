// Stand-in for the obfuscator's string decoder StringTable.StringLookup that parts 019
// (NetAnalyzer.Unitls: MarkupRules, SafeHtmlParser) and 011 (NetAnalyzer: FrmMain, FrmPayload) call.
// It decodes nothing: every lookup returns an empty string.
namespace StringTable
{
    internal static class StringLookup
    {
        public static string NMFJu5H1gW(int index)
        {
            return string.Empty;
        }

        public static string GetString(int index)
        {
            return string.Empty;
        }

        public static string x1lJGb81vx(int index)
        {
            return string.Empty;
        }
    }
}
