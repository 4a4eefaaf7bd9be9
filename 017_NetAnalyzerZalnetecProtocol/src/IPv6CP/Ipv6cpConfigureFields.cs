/*
 * Holds byte offsets for an IPv6CP configure option laid out as a one-byte option type, a one-byte
 * length, then payload; the static constructor chains these into offsets 0, 1 and 2.
 */
using NetAnalyzer.Log;

namespace NetAnalyzer.ZalnetecProtocol.IPv6CP
{
    public struct Ipv6cpConfigureFields
    {
        public static readonly int Option;
        public static readonly int Length;
        public static readonly int OptionPostion;
        public static readonly int LengthPostion;
        public static readonly int PayloadPostion;

        static Ipv6cpConfigureFields()
        {
            Option = 1;
            Length = 1;
            OptionPostion = 0;
            LengthPostion = OptionPostion + Option;
            PayloadPostion = LengthPostion + Length;
        }
    }
}
