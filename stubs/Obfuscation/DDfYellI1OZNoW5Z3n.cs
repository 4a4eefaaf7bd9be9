// Stand-in for the obfuscator's string decoder that part 003 (NetAnalyzer.Update) calls.
// It decodes nothing: every lookup returns an empty string.
namespace PNJV9ipxluf7lkdZhO
{
    internal static class DDfYellI1OZNoW5Z3n
    {
        public static string NqASqBMos(int index)
        {
            return string.Empty;
        }
    }
}
