/*
 * Lays out the fixed BGP header for BgpPacket. In the static constructor, each offset is built as
 * the previous offset plus the previous width, after all widths are set.
 */
using System.Runtime.CompilerServices;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>BGP协议头部域常数</summary>
    public struct BgpFields
    {
        public static readonly int Mark;
        public static readonly int Length;
        public static readonly int Type;

        public static readonly int MarkPostion;
        public static readonly int LengthPostion;
        public static readonly int TypePostion;
        public static readonly int PayloadPostion;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static BgpFields()
        {
            Mark = 16;
            Length = 2;
            Type = 1;

            // Resulting offsets: marker 0 to 15, length 16 to 17, type 18, payload from 19.
            MarkPostion = 0;
            LengthPostion = MarkPostion + Mark;
            TypePostion = LengthPostion + Length;
            PayloadPostion = TypePostion + Type;
        }
    }
}
