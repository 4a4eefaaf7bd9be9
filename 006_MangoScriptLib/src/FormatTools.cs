/*
 * Static helpers that turn strings and byte arrays into display text and back. GetString and
 * UnGetString convert between backslash-escaped text and real control characters.
 * GetFormatValueStr runs GetString and then fills hex, binary and decimal placeholders from a
 * number. StrToArry parses byte lists in a radix chosen by prefix. The other methods render bytes
 * as hex rows, C# initializer text, dotted addresses, sizes, or ASCII, GB2312, UTF-16 or UTF-8
 * text. The only shared state is the static placeholder pattern and the control-character table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;


namespace MangoScriptLib
{
    public class FormatTools
    {
        /// <summary>
        /// Decodes backslash escapes into real characters; literal CR and LF characters in the
        /// input are dropped first.
        /// </summary>
        public static string GetString(string str)
        {
            // Null or empty input gives an empty string, never null.
            if (string.IsNullOrEmpty(str))
            {
                return "";
            }
            // A double backslash is swapped for a marker string before the other escapes are
            // decoded, so its second backslash cannot start an escape; the marker then becomes one
            // backslash. Example: a, backslash, backslash, n ends as a, backslash, n rather than a
            // and a newline.
            return str.Replace("\n", "").Replace("\r", "").Replace("\\\\", "$%@axAxegejggjgh_REPPE@%$").Replace("\\r", "\r").Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\"", "\"").Replace("\\0", "\0").Replace("$%@axAxegejggjgh_REPPE@%$", "\\");
        }

        private static string regFormat = @"\{@$$\s*((?<count>\d+)\s*'(?<char>.)')?\}";
        /// <summary>
        /// Fills placeholders in formatStr from valueStr after unescaping formatStr with GetString;
        /// the hex, bin and padded val forms are handled only when Tool.TryGetUint yields a number.
        /// </summary>
        public static string GetFormatValueStr(string valueStr, string formatStr,LibTools Tool)
        {
            formatStr = GetString(formatStr);
            UInt32 val;
            if (Tool.TryGetUint(valueStr, out val))
            {
                var hexMatch = Regex.Match(formatStr, regFormat.Replace("$$", "hex"), RegexOptions.Singleline | RegexOptions.IgnoreCase);
                if (hexMatch.Success)
                {

                    // Width 0 with a space fill means PadLeft changes nothing unless the
                    // placeholder supplies both.
                    int count = 0; char _char = ' ';
                    string _count = hexMatch.Groups["count"].Value.Trim();
                    if (!string.IsNullOrEmpty(_count))
                    {
                        int i;
                        if (int.TryParse(_count, out i))
                        {
                            count = i;
                        }
                    }
                    // A space given as fill is trimmed to empty here, which leaves the default
                    // space in place.
                    string _char_str = hexMatch.Groups["char"].Value.Trim();
                    if (!string.IsNullOrEmpty(_char_str))
                    {
                        char i;
                        if (char.TryParse(_char_str, out i))
                        {
                            _char = i;
                        }
                    }
                    // Padding applies to the digits before 0x is prepended: val 10 with {@hex
                    // 4'0'} gives 0x000A.
                    string str = "0x" + Convert.ToString(val, 16).ToUpper().PadLeft(count, _char);
                    // Regex.Replace rewrites every hex placeholder with this one string, so all of
                    // them take the width and fill of the first match.
                    formatStr = Regex.Replace(formatStr, regFormat.Replace("$$", "hex"), str, RegexOptions.Singleline | RegexOptions.IgnoreCase);
                }
                var binMatch = Regex.Match(formatStr, regFormat.Replace("$$", "bin"), RegexOptions.Singleline | RegexOptions.IgnoreCase);
                if (binMatch.Success)
                {
                    int count = 0; char _char = ' ';
                    string _count = binMatch.Groups["count"].Value.Trim();
                    if (!string.IsNullOrEmpty(_count))
                    {
                        int i;
                        if (int.TryParse(_count, out i))
                        {
                            count = i;
                        }
                    }
                    string _char_str = binMatch.Groups["char"].Value.Trim();
                    if (!string.IsNullOrEmpty(_char_str))
                    {
                        char i;
                        if (char.TryParse(_char_str, out i))
                        {
                            _char = i;
                        }
                    }
                    // Binary digits get no prefix: val 5 with {@bin 8'0'} gives 00000101.
                    string str = Convert.ToString(val, 2).ToUpper().PadLeft(count, _char);
                    formatStr = Regex.Replace(formatStr, regFormat.Replace("$$", "bin"), str, RegexOptions.Singleline | RegexOptions.IgnoreCase);
                }
                var valMatch = Regex.Match(formatStr, regFormat.Replace("$$", "val"), RegexOptions.Singleline | RegexOptions.IgnoreCase);
                if (valMatch.Success)
                {
                    int count = 0; char _char = ' ';
                    string _count = valMatch.Groups["count"].Value.Trim();
                    if (!string.IsNullOrEmpty(_count))
                    {
                        int i;
                        if (int.TryParse(_count, out i))
                        {
                            count = i;
                        }
                    }
                    string _char_str = valMatch.Groups["char"].Value.Trim();
                    if (!string.IsNullOrEmpty(_char_str))
                    {
                        char i;
                        if (char.TryParse(_char_str, out i))
                        {
                            _char = i;
                        }
                    }
                    // Decimal digits: val 42 with {@val 5'0'} gives 00042.
                    string str = val.ToString().PadLeft(count, _char);
                    formatStr = Regex.Replace(formatStr, regFormat.Replace("$$", "val"), str, RegexOptions.Singleline | RegexOptions.IgnoreCase);
                }
                formatStr = formatStr.Replace("{@val}", val.ToString());
            }
            else
            {
                // For non-numeric valueStr, only the exact {@val} token is replaced, by the raw
                // text, and any hex or bin placeholders stay in the output.
                formatStr = formatStr.Replace("{@val}", valueStr);
            }
            return formatStr;
        }


        /// <summary>
        /// Inverse of GetString: backslashes, newlines, tabs, quotes and NULs become escape
        /// sequences and carriage returns are removed, so a round trip through GetString returns
        /// the text without its CR characters.
        /// </summary>
        public static string UnGetString(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return "";
            }
            // Backslashes are swapped for the marker first, so the backslashes added by the later
            // escapes are not doubled; the marker then becomes two backslashes.
            return str.Replace("\\", "$%@axAxegejggjgh_REPPE@%$").Replace("\r", "").Replace("\n", "\\n").Replace("\t", "\\t").Replace("\"", "\\\"").Replace("\0", "\\0").Replace("$%@axAxegejggjgh_REPPE@%$", "\\\\");
        }

        /// <summary>
        /// Parses a list of byte values: the prefix of the trimmed text picks the radix, and the
        /// rest is split on spaces, tabs, line breaks, commas, dashes and colons.
        /// </summary>
        public static byte[] StrToArry(string str)
        {
            str = str.Trim();
            int hex = 16;
            if (str.StartsWith("#") || str.StartsWith("0x"))
            {
                hex = 16;
                // Every # is dropped and every 0x becomes a space, so 0x0A 0x1F and 0x0A0x1F both
                // give {0x0A, 0x1F}.
                str = str.Replace("#", "").Replace("0x", " ");
            }
            else if (str.StartsWith("*"))
            {
                hex = 10;
                // Decimal: *10,255 gives {10, 255}.
                str = str.Replace("*", "");
            }
            else if (str.StartsWith("@") || (str.StartsWith("0b") && str.Length > 3 && (str[3] == '0' || str[3] == '1')))
            {
                // Binary needs @, or 0b with length over 3 and a 0 or 1 at index 3; @1010 gives
                // {10}.
                hex = 2;
                str = str.Replace("@", "").Replace("0b", " ");
            }
            else
            {
                // Text with no prefix is read as hex: AA-BB:CC gives {0xAA, 0xBB, 0xCC}.
                hex = 16;
            }

            string[] ArrayStr = str.Replace("\r", " ").Replace("\n", " ").Replace("\t", " ").Replace(",", " ").Replace("-", " ").Replace(":", " ").Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            List<byte> Array = new List<byte>();
            for (int i = 0; i < ArrayStr.Length; i++)
            {
                // Convert.ToByte throws FormatException for digits outside the radix and
                // OverflowException above 255 (for example *256); input with no tokens gives an
                // empty array.
                Array.Add(Convert.ToByte(ArrayStr[i], hex));
            }
            return Array.ToArray();
        }

        /// <summary>
        /// byte[] to BitArray
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static BitArray BytesToBits(byte[] data)
        {
            // BitArray puts the least significant bit of data[0] at index 0, so index 8n+k is bit
            // k of byte n.
            return new BitArray(data);
        }


        /// <summary>
        /// Null gives an empty string; otherwise each byte becomes two uppercase hex digits and a
        /// space, so {0x01, 0xAB} gives 01 AB with a trailing space.
        /// </summary>
        public static string getArryStringWithSpace(byte[] data)
        {
            if (data == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            foreach (var item in data)
            {
                sb.Append(item.ToString("X2") + " ");
            }
            return sb.ToString();
        }
        public static string getArryStringWithSpace(byte[] data, int LineCount)
        {
            if (data == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                sb.Append(data[i].ToString("X2") + " ");
                // A line break follows every LineCount-th byte: with LineCount 4, after indexes 3,
                // 7, 11 and so on.
                if (i % LineCount == LineCount - 1)
                {
                    sb.AppendLine();
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds C# source text for a byte array initializer named tmpBuffer, with eight values
        /// per line.
        /// </summary>
        public static string GetCodeArryString(byte[] data)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("byte[] tmpBuffer= new byte[" + data.Length.ToString() + "]");
            sb.AppendLine("{");
            sb.Append("    ");
            for (int i = 0; i < data.Length; i++)
            {
                // Only the last element is written without a trailing comma.
                if (data.Length == i + 1)
                {
                    sb.AppendFormat("0x{0:X2}", data[i]);
                }
                else
                {
                    sb.AppendFormat("0x{0:X2},", data[i]);
                }
                if (i % 8 == 7)
                {
                    sb.AppendLine();
                    sb.Append("    ");
                }
            }
            sb.AppendLine();
            sb.AppendLine("};");
            return sb.ToString();
        }


        /// <summary>
        /// Hex bytes separated by spaces, sixteen per line, using Environment.NewLine.
        /// </summary>
        public static string RawDataFormat(Byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                sb.AppendFormat("{0:X2} ", data[i]);
                if (i % 16 == 15)
                {
                    sb.Append(Environment.NewLine);
                }
            }
            return sb.ToString();
        }
        public static string RawDataShotFormat(Byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            var count = data.Length;
            // At most the first 15 bytes are shown, and the ellipsis is appended even when nothing
            // was cut.
            if (count > 15)
                count = 15;
            for (int i = 0; i < count; i++)
            {
                sb.AppendFormat("{0:X2} ", data[i]);
            }
            sb.Append("……");
            return sb.ToString();
        }

        public static string getIPv4Address(byte[] rawData, int offset)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(rawData[offset].ToString() + ".");
            sb.Append(rawData[offset + 1].ToString() + ".");
            sb.Append(rawData[offset + 2].ToString() + ".");
            sb.Append(rawData[offset + 3]);
            return sb.ToString();
        }

        /// <summary>
        /// Every byte in dotted decimal with no trailing dot; an empty array gives an empty string.
        /// </summary>
        public static string getPointAddress(byte[] rawData)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < rawData.Length; i++)
            {
                if (i != rawData.Length - 1)
                {
                    sb.Append(rawData[i].ToString() + ".");
                }
                else
                {
                    sb.Append(rawData[i]);
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// The first field is read as a big-endian (network order) 16-bit number;
        /// data needs at least 3 bytes.
        /// </summary>
        public static string GetAppleTalkID(byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            // {0x01, 0x02, 0x03} gives 258.3.
            sb.Append((ushort)((data[0] << 8) | data[1]));
            sb.Append(".");
            sb.Append(data[2]);
            return sb.ToString();
        }

        public static short getStaus(bool isSelect)
        {
            return (short)(isSelect ? 1 : 0);
        }
        /// <summary>
        /// Scales by 1024 into B, KB or MB with two decimals in the current culture: 1536 gives
        /// 1.50 KB and 3145728 gives 3.00 MB.
        /// </summary>
        public static string GetPacketSize(double size)
        {
            if (size < 1024)
            {
                return size.ToString("f2") + " B";
            }
            else if (size >= 1024 && size < (1024 * 1024))
            {
                return (size / 1024).ToString("f2") + " KB";
            }
            else
            {
                return (size / 1024 / 1024).ToString("f2") + " MB";
            }
        }


        /// <summary>
        /// Hex dump in rows of 16 bytes: a five-digit hex counter, the hex bytes with an extra gap
        /// after the eighth, then the characters, with bytes outside 33..126 (space included) shown
        /// as dots.
        /// </summary>
        public static string ConvertToHexText(byte[] data, bool shortLine = false)
        {
            StringBuilder sb = new StringBuilder();
            string HexStr = "";
            string ChrStr = "";
            // i counts bytes from 1, so i % 16 == 0 marks the end of a row.
            for (int i = 1; i <= data.Length; i++)
            {
                HexStr += data[i - 1].ToString("X2") + " ";
                if (data[i - 1] >= 33 && data[i - 1] <= 126)
                {
                    ChrStr += System.Text.Encoding.ASCII.GetString(new byte[] { data[i - 1] });
                }
                else
                {
                    ChrStr += ".";
                }
                if (i % 16 != 0 && i % 8 == 0)
                {
                    HexStr += " ";
                    ChrStr += " ";
                }
                if (i % 16 == 0)
                {
                    // The counter is the number of bytes through the end of the row, not the row's
                    // start offset, so the first full row is labeled 00010.
                    sb.AppendLine(i.ToString("X5") + "  " + HexStr + "  " + ChrStr);
                    HexStr = "";
                    ChrStr = "";
                }
                else
                {
                    if (i == data.Length)
                    {
                        // A final partial row pads its hex column to 49 characters, the width of a
                        // full row (16 × 3 plus the middle gap), so the text column lines up.
                        sb.AppendLine(i.ToString("X5") + "  " + HexStr.PadRight(49, ' ') + "  " + ChrStr);
                    }

                    if (shortLine)
                    {
                        // With shortLine, reaching byte 161 ends the dump after ten full rows and
                        // an ellipsis; inputs of 160 bytes or fewer print in full.
                        if ((i / 16) == 10)
                        {
                            return sb.ToString() + @"……";
                        }
                    }
                }
            }
            return sb.ToString();
        }





        public static int StringToInt(string src, int defaultValue)
        {
            int i;
            // Int32.TryParse fails on null, empty, non-numeric or out-of-range text, and
            // defaultValue is then returned.
            if (Int32.TryParse(src, out i))
            {
                return i;
            }
            return defaultValue;
        }

        /// <summary>
        /// NUL, BEL, backspace, form feed, tab and vertical tab; CR and LF are not in the list.
        /// </summary>
        private static char[] replaceCharArry = new char[] { '\x0000', '\x0007', '\x0008', '\x000C', '\x0009', '\x000B' };
        public static string ReplaceControlChar(string str)
        {
            // Each listed control character becomes a dot; all other characters pass through
            // unchanged.
            foreach (var item in replaceCharArry)
            {
                str = str.Replace(item, '.');
            }

            return str;
        }


        /// <summary>
        /// Cuts the RawDataFormat text at count * 3 characters, since each byte takes three (two
        /// hex digits and a space); the cut falls right after the first count bytes only while
        /// count is at most 16, before the first line break.
        /// </summary>
        private static void GetSubstring(ref string[] StrArry, Byte[] data, int count)
        {
            string str = RawDataFormat(data);
            StrArry[0] = str.Substring(0, count * 3);
            StrArry[1] = str.Substring(count * 3);
        }

        /// <summary>
        /// Printable ASCII 33..126 plus LF and CR pass through; space and every other byte become
        /// dots.
        /// </summary>
        public static string ToASCIIString(Byte[] values)
        {
            string str = "";
            foreach (Byte b in values)
            {
                if ((b >= 33 && b <= 126) || (b == 10 || b == 13))
                {
                    str += System.Text.Encoding.ASCII.GetString(new Byte[] { b });
                }
                else
                {
                    str += ".";
                }
            }
            return str;
        }

        /// <summary>
        /// Printable ASCII 32..126, space included, passes through; CR, LF and every other byte
        /// become dots.
        /// </summary>
        public static string ToASCIIStringNoControl(Byte[] values)
        {
            string str = "";
            foreach (Byte b in values)
            {
                if (b >= 32 && b <= 126)
                {
                    str += System.Text.Encoding.ASCII.GetString(new Byte[] { b });
                }
                else
                {
                    str += ".";
                }
            }
            return str;
        }




        /// <summary>
        /// Decodes mixed ASCII and GB2312 bytes one character at a time and shows anything else as
        /// a dot.
        /// </summary>
        public static string ToGB2312String(Byte[] values)
        {
            if (values.Length == 0)
            {
                return "";
            }
            int j = 0;
            string str = "";
            // j holds the number of bytes the previous step consumed, 1 or 2.
            for (int i = 0; i < values.Length; i += j)
            {
                if ((values[i] >= 33 && values[i] <= 126) || (values[i] == 10 || values[i] == 13))
                {
                    str += System.Text.Encoding.ASCII.GetString(new Byte[] { values[i] });
                    j = 1;
                }
                else if (i + 1 < values.Length)
                {
                    byte b1 = values[i];
                    byte b2 = values[i + 1];

                    // A lead byte in 0xB0..0xF7 with a trail byte in 0xA0..0xFE is in the GB2312
                    // hanzi area and decodes as one character, advancing by 2; other high bytes,
                    // including symbol rows with leads below 0xB0, become a single dot.
                    if (b1 >= 0xb0 && b1 <= 0xf7 && b2 >= 0xa0 && b2 <= 0xfe)
                    {
                        str += System.Text.Encoding.GetEncoding("GB2312").GetString(new byte[] { b1, b2 });
                        j = 2;
                    }
                    else
                    {
                        str += ".";
                        j = 1;
                    }
                }
                else
                {
                    // A non-ASCII last byte has no partner to pair with and becomes a dot.
                    str += ".";
                    j = 1;
                }
            }
            return str;
        }






        /// <summary>
        /// 字节按 UTF-16 小端解码为文字
        /// </summary>
        public static string ToUnicodeString(Byte[] values)
        {
            // A trailing odd byte cannot form a UTF-16 code unit and decodes as U+FFFD.
            return System.Text.Encoding.Unicode.GetString(values);
        }


        /// <summary>
        /// 字节按 UTF-8 解码为文字
        /// </summary>
        public static string ToUtf8String(Byte[] values)
        {
            // Invalid UTF-8 sequences decode as U+FFFD instead of throwing.
            return System.Text.Encoding.UTF8.GetString(values);
        }


    }
}
