/*
 * Scans a byte buffer for embedded files by searching for each rule's start marker and, when
 * present, its end marker. Rules load lazily from an XML file through XmlStore, or fall back to a
 * built-in set when loading returns null. AddData changes only the in-memory list until SaveData
 * writes it back. Rec reports every occurrence of every start marker as a new item that copies the
 * rule and adds the offset and length found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Core
{
    public enum RecDataType { File, Image, Video, MP3 }

    /// <summary>
    /// 数据识别规则：开始标记与结束标记（可为空，空则到数据末尾）
    /// </summary>
    public class DataRecognitionItem
    {
        public string Name { get; set; }
        public string ExtName { get; set; }
        public string Description { get; set; }
        public RecDataType DisplayType { get; set; }
        public byte[] StartFlag { get; set; }
        public byte[] EndFlag { get; set; }
        //识别结果的位置与长度
        public int RecStartIndex { get; set; }
        public int RecLength { get; set; }
        public override string ToString() => $"{Name}({ExtName})  {RecStartIndex}+{RecLength}";
    }

    /// <summary>
    /// 按文件头（开始标记）在载荷中识别文件
    /// </summary>
    public static class DataRecognition
    {
        //规则文件
        internal static string path;
        static List<DataRecognitionItem> recList;

        //规则列表（首次使用时读取，没有文件时为内置规则）
        public static List<DataRecognitionItem> RecList => recList ?? (recList = XmlStore.Load<List<DataRecognitionItem>>(FilePath) ?? new List<DataRecognitionItem>
        {
            Rule("PNG", "png", RecDataType.Image, "89 50 4E 47 0D 0A 1A 0A", "49 45 4E 44 AE 42 60 82"),
            Rule("JPEG", "jpg", RecDataType.Image, "FF D8 FF", "FF D9"),
            Rule("GIF", "gif", RecDataType.Image, "47 49 46 38", "00 3B"),
            Rule("ZIP", "zip", RecDataType.File, "50 4B 03 04", "50 4B 05 06"),
            Rule("PDF", "pdf", RecDataType.File, "25 50 44 46", "25 25 45 4F 46"),
            Rule("MP3", "mp3", RecDataType.MP3, "49 44 33", ""),
            Rule("FLV", "flv", RecDataType.Video, "46 4C 56 01", ""),
        });

        /// <summary>
        /// Built once from Config.DataRecognition unless the internal path field was set before
        /// first use.
        /// </summary>
        static string FilePath => path ?? (path = Path.Combine(Config.DataRecognition, "DataRecognition.xml"));

        /// <summary>
        /// Markers are given as spaced hex text and converted with FormatTools.StrToArry.
        /// </summary>
        static DataRecognitionItem Rule(string name, string ext, RecDataType type, string start, string end) =>
            new DataRecognitionItem { Name = name, ExtName = ext, DisplayType = type, StartFlag = FormatTools.StrToArry(start), EndFlag = FormatTools.StrToArry(end), Description = name + "文件" };

        public static void AddData(string name, string ext, RecDataType type, byte[] startFlag, byte[] endFlag, string desc)
        {
            // Reading RecList first loads the rules, so new rules are appended to the loaded or
            // built-in set.
            RecList.Add(new DataRecognitionItem { Name = name, ExtName = ext, DisplayType = type, StartFlag = startFlag, EndFlag = endFlag, Description = desc });
        }

        public static void SaveData() => XmlStore.Save(RecList, FilePath);

        /// <summary>
        /// The hex editor's text is converted back to bytes before scanning.
        /// </summary>
        public static DataRecognitionItem[] Rec(HexEditor hex) => Rec(FormatTools.StrToArry(hex.Text));

        static readonly byte[] zipEnd = { 0x50, 0x4B, 0x05, 0x06 };

        internal static DataRecognitionItem[] Rec(byte[] data)
        {
            var result = new List<DataRecognitionItem>();
            // Rules without a start marker are skipped, because IndexOf would otherwise match at
            // every position.
            foreach (DataRecognitionItem rule in RecList.Where(r => r.StartFlag != null && r.StartFlag.Length > 0))
                for (int start = IndexOf(data, rule.StartFlag, 0); start >= 0; start = IndexOf(data, rule.StartFlag, start + 1))
                {
                    // The end marker is searched only after the whole start marker; -1 means there
                    // is no end marker or it was not found.
                    int end = rule.EndFlag == null || rule.EndFlag.Length == 0 ? -1 : IndexOf(data, rule.EndFlag, start + rule.StartFlag.Length);
                    // With no end, the match runs to the end of the data; otherwise the end marker
                    // is included. Example: start 10, two-byte end marker at 40 gives stop 42 and
                    // length 32.
                    int stop = end < 0 ? data.Length : end + rule.EndFlag.Length;
                    //ZIP的目录结束记录共22字节，其后是注释（长度在记录第20字节起，小端）
                    if (end >= 0 && rule.EndFlag.SequenceEqual(zipEnd)) stop = Math.Min(data.Length, end + 22 + (end + 22 <= data.Length ? data[end + 20] | data[end + 21] << 8 : 0));
                    result.Add(new DataRecognitionItem
                    {
                        Name = rule.Name, ExtName = rule.ExtName, Description = rule.Description, DisplayType = rule.DisplayType, StartFlag = rule.StartFlag, EndFlag = rule.EndFlag,
                        RecStartIndex = start,
                        RecLength = stop - start
                    });
                }
            // The start search moves on by one byte, so repeated or nested markers each produce
            // their own item, grouped by rule order.
            return result.ToArray();
        }

        /// <summary>
        /// flag 在 data 中自 from 起第一次出现的位置，没有时为 -1
        /// </summary>
        public static int IndexOf(byte[] data, byte[] flag, int from)
        {
            // Naive scan that compares every position; it returns -1 when the flag is longer than
            // the bytes left after from.
            for (int i = from; i <= data.Length - flag.Length; i++)
            {
                int j = 0;
                while (j < flag.Length && data[i + j] == flag[j]) j++;
                if (j == flag.Length) return i;
            }
            return -1;
        }
    }
}
