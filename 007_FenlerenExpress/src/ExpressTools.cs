using System.Linq;
using System.Text.RegularExpressions;

namespace FenlerenExpress
{
    /// <summary>
    /// 本程序用的字节显示和补全工具（019 的 Tools 中没有）；AutonCompletionItem.cs 和 HexTraceEditor.cs 以别名 Tools 调用
    /// </summary>
    public static class ExpressTools
    {
        /// <summary>
        /// 前 count 个字节的十六进制，更长时以 "..." 结尾，如 "01 02 03 04 05 ..."
        /// </summary>
        public static string getArryShort(byte[] data, int count)
        {
            return string.Join(" ", data.Take(count).Select(b => b.ToString("X2"))) + (data.Length > count ? " ..." : "");
        }

        /// <summary>
        /// 每个字节加前缀的十六进制，如前缀 "0x" 得 "0x01 0x02"
        /// </summary>
        public static string RawDataFormat(byte[] data, string prefix)
        {
            return string.Join(" ", data.Select(b => prefix + b.ToString("X2")));
        }

        /// <summary>
        /// 插入文本中第一个待填写的 &lt;占位符&gt;，没有时为空串
        /// </summary>
        public static string GetFocusStr(string value)
        {
            return Regex.Match(value, "<[^<>\n]+>").Value;
        }
    }
}
