/*
 * Static helpers that turn raw packet bytes into numbers and display strings. The 16- and 32-bit
 * readers share one big-endian loop and pass it a byte count. The text helpers replace bytes
 * outside printable ASCII with dots, and several helpers read from an offset into a larger buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;

namespace NetAnalyzer.Protocol
{
    internal class ByteHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] SubArray(byte[] o, int p, int s)
        {
            // Rejects a start at or past the end, a range that overruns the array, or a negative
            // length, so p must be a real index even when s is 0.
            if (o.Length <= p || o.Length < (p + s) || s < 0) { throw new ArgumentException("数组索引异常"); }
            return o.ToList().GetRange(p, s).ToArray();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ToInt32(byte[] o)
        {
            // Values of 0x80000000 or more come out negative after the cast.
            return (int)ByteHelper.ReadBigEndian(o, 4);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UInt16 ToUInt16(byte[] o)
        {
            return (UInt16)ByteHelper.ReadBigEndian(o, 2);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static Int64 ReadBigEndian(byte[] o, int p)
        {
            long res = 0;
            for (int i = 0; i < p; i++)
            {
                // Each byte is shifted in from the right, so bytes 01 02 give 0x0102 = 258; only
                // the first p bytes are read.
                res = (res << 8) | o[i];
            }
            return res;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String ToPrintableAscii(byte[] o)
        {
            string res = "";
            foreach (byte b in o)
            {
                // Space (0x20) falls outside this range, so it also prints as a dot.
                if (b >= 0x21 && b <= 0x7e)
                {
                    res += Encoding.ASCII.GetString(new byte[] { b });
                }
                else
                {
                    res += ".";
                }
            }
            return res;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String ReadNullTerminatedString(byte[] o, int p)
        {
            List<byte> bs = o.Skip(p).ToList();
            if (bs.Count == 0) return "";
            int i = 0;
            while (i < bs.Count && bs[i] != 0)
            {
                i += 1;
            }
            // Keeps the terminator, which prints as a dot, so 'A','B',0 gives "AB."; with no zero,
            // the whole tail is kept.
            bs = bs.Take(i + 1).ToList();
            return ByteHelper.ToPrintableAscii(bs.ToArray());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String ToIpAddress(byte[] o, int p)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(o[p] + ".");
            stringBuilder.Append(o[p + 1] + ".");
            stringBuilder.Append(o[p + 2] + ".");
            stringBuilder.Append(o[p + 3]);
            return stringBuilder.ToString();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ReadInt32At(byte[] o, int p)
        {
            // Near the end, fewer than 4 bytes remain and ToInt32 throws IndexOutOfRangeException.
            return ByteHelper.ToInt32(o.Skip(p).Take(4).ToArray());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String ToHexString(byte[] o)
        {
            string res = "";
            foreach (var b in o)
            {
                // Two uppercase digits per byte with no separator, so 0x0A,0xFF gives "0AFF".
                res += b.ToString("X2");
            }
            return res;
        }
    }
}
