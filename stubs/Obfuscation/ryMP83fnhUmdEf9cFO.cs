// Stand-in for the obfuscator's string decoder that part 004 (NetAnalyzer.Log) calls.
// It decodes nothing: every lookup returns an empty string.
namespace av3634Jn0RMWbXOd4g
{
    internal static class ryMP83fnhUmdEf9cFO
    {
        public static string XA22ZGi1X(int index)
        {
            return string.Empty;
        }
    }
}
