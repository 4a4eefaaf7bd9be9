using System;
using NetAnalyzer.Unitls;
using Xunit;

namespace NetAnalyzer.Unitls.Tests
{
    /// <summary>
    /// 014's conversions run inside its WPF window (MainWindow.InsertData); these go through the
    /// 019 functions its buttons call that UnitlsTests does not cover.
    /// </summary>
    public class ConvertTests
    {
        [Fact]
        public void StrToArryReadsEachRadix()
        {
            Assert.Equal(new byte[] { 0x01, 0xFF }, FormatTools.StrToArry("0x01 0xff"));
            Assert.Equal(new byte[] { 1, 255 }, FormatTools.StrToArry("*1,255"));
            Assert.Equal(new byte[] { 5, 3 }, FormatTools.StrToArry("@00000101-00000011"));
            Assert.Throws<FormatException>(() => FormatTools.StrToArry("zz"));
        }

        [Fact]
        public void Base64DecodedToBytesReadsBackAsTheSameBytes()
        {
            byte[] data = new byte[20];
            for (int i = 0; i < data.Length; i++) data[i] = (byte)(i * 13);
            string text = ConvertTools.DeBase64ByteArry(System.Convert.ToBase64String(data), out bool ok);
            Assert.True(ok);
            Assert.Equal(data, FormatTools.StrToArry(text));
            ConvertTools.DeBase64ByteArry("not base64!", out ok);
            Assert.False(ok);
        }

        [Fact]
        public void HtmlIsStrippedAndIndented()
        {
            Assert.Equal("a<b>c", ConvertTools.NoHTML("<p>a<script>x()</script>&lt;b&gt;</p>\r\n  c"));
            Assert.Equal("<div>\n    <p>a</p>\n</div>", ConvertTools.FormatHTML("<div><p>a</p></div>").Replace("\r\n", "\n"));
            // List items keep their text, and a line break takes none.
            Assert.Equal("<ul>\n    <li>a<br />b</li>\n</ul>", ConvertTools.FormatHTML("<ul><li>a<br>b</li></ul>").Replace("\r\n", "\n"));
        }

        /// <summary>The encoding tags of 014 (and 011) and of 001 (and 013's WinCmdEval).</summary>
        [Fact]
        public void EveryProgramsEncodingTagGivesAnEncoding()
        {
            foreach (string tag in new[] { "UTF-8", "UTF-8-NBOM", "UTF-8_NBOM" })
                Assert.Equal(new byte[] { 0xE4, 0xB8, 0xAD }, new ConfigData { EncodingStr = tag }.EnCode.GetBytes("中"));
            foreach (string tag in new[] { "GB2312", "GBK" })
                Assert.Equal(new byte[] { 0xD6, 0xD0 }, new ConfigData { EncodingStr = tag }.EnCode.GetBytes("中"));
        }
    }
}
