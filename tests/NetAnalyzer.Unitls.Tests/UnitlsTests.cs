/*
 * Exercises the shared utility library: config save and reload, text conversions in the configured
 * encoding, hashes and formatters, route arguments, quoted-printable, XML round trips, language
 * files, hex editor selection, timed jobs, CRC-32 and gzip. StartupFolders runs once for the class
 * as an xUnit class fixture, so every test sees the Config folder beside the program.
 * Config.Common is static and shared by all tests, so each test that depends on EncodingStr sets
 * it itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.Common;
using NetAnalyzer.Unitls.FileModel;
using NetAnalyzer.Unitls.Job;
using NetAnalyzer.Unitls.language;
using Xunit;

namespace NetAnalyzer.Unitls.Tests
{
    /// <summary>
    /// Config reads and writes beside the running program (Application.StartupPath), which under
    /// a test run is the test host's folder: give it the shipped Config folder for the run, and
    /// remove the folders it makes there afterwards.
    /// </summary>
    public class StartupFolders : IDisposable
    {
        static readonly string root = System.Windows.Forms.Application.StartupPath;
        static readonly string[] dirs = { "Config", "log", "MangoScripts", "Temp", "Mods" };
        /// <summary>
        /// Holds only folders that did not exist before the run, so Dispose leaves folders that
        /// were already there.
        /// </summary>
        readonly List<string> made = new List<string>();

        public StartupFolders()
        {
            // The check comes before creating Config; otherwise Config would never be recorded and
            // never removed.
            foreach (string d in dirs)
                if (!Directory.Exists(Path.Combine(root, d))) made.Add(Path.Combine(root, d));
            Directory.CreateDirectory(Path.Combine(root, "Config"));
            // Overwrites any existing file of the same name, so the shipped settings are the ones
            // used for the run.
            foreach (string f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config")))
                File.Copy(f, Path.Combine(root, "Config", Path.GetFileName(f)), true);
        }

        public void Dispose()
        {
            foreach (string d in made)
                if (Directory.Exists(d)) Directory.Delete(d, true);
        }
    }

    public class UnitlsTests : IClassFixture<StartupFolders>
    {
        /// <summary>
        /// Each call makes a fresh random folder, so tests writing files of the same name never
        /// share one.
        /// </summary>
        static string TempFile(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// Formatters may end lines with CRLF; folding to LF lets the expected strings use "\n"
        /// only.
        /// </summary>
        static string Lf(string s) => s.Replace("\r\n", "\n");

        [Fact]
        public void ConfigSavesAndReadsBackItsSettings()
        {
            // Points saving at a fresh temp file, so the config beside the program is not
            // overwritten.
            Config.ConfigPath = TempFile("Config.xml");
            Config.Common.PanelOffset = 123;
            Config.Common.ThemeType = ThemeType.Dark;
            Config.Common.SSHList.Add(new SSHRemoteData { Host = "localhost", Port = 22 });
            // ConfigAll writes Config.Common to ConfigPath; the reads below check what reached the
            // file.
            Config.ConfigAll();

            // An alias of a theme is saved under its base name, the one the theme file carries.
            Assert.Contains("<ThemeType>BaseDark</ThemeType>", File.ReadAllText(Config.ConfigPath));
            ConfigData read = Config.ReadByXML<ConfigData>(Config.ConfigPath);
            Assert.Equal(123, read.PanelOffset);
            Assert.Equal(ThemeType.BaseDark, read.ThemeType);
            Assert.Equal("localhost", read.SSHList[0].Host);

            // A theme that cannot be read leaves the valid config as it is.
            string theme = Path.Combine(System.Windows.Forms.Application.StartupPath, "Config", "BaseDark.xml");
            // Moving the theme file away makes it unreadable; the finally block restores it even
            // if ReadConfig throws, so later tests still find it.
            File.Move(theme, theme + ".off");
            try { Config.ReadConfig(); }
            finally { File.Move(theme + ".off", theme); }
            // Both the in-memory settings and the saved file must still hold 123 after the failed
            // theme load.
            Assert.Equal(123, Config.Common.PanelOffset);
            Assert.Equal(123, Config.ReadByXML<ConfigData>(Config.ConfigPath).PanelOffset);
        }

        [Fact]
        public void ConvertToolsEncodeInTheChosenEncoding()
        {
            Config.Common.EncodingStr = "utf-8";
            Assert.Equal("5Lit", ConvertTools.EnBase64("中"));
            Assert.Equal("中", ConvertTools.DeBase64("5Lit"));
            // "中" is E4 B8 AD in UTF-8, giving lowercase escapes, and the space becomes "+".
            Assert.Equal("a+b%26%e4%b8%ad", ConvertTools.UrlEncode("a b&中"));
            Assert.Equal("a b&中", ConvertTools.UrlDecode("a+b%26%e4%b8%ad"));
            Assert.Equal("&lt;a&gt;", ConvertTools.HtmlEncode("<a>"));
            Assert.Equal("<a>", ConvertTools.HtmlDecode("&lt;a&gt;"));
            Config.Common.EncodingStr = "GB2312";
            // In GB2312 "中" is D6 D0; those two bytes give Base64 "1tA=", against "5Lit" for the
            // three UTF-8 bytes.
            Assert.Equal("1tA=", ConvertTools.EnBase64("中"));
            // Restores UTF-8 because the setting is static and other tests read it.
            Config.Common.EncodingStr = "utf-8";
            // A failed decode returns the error text in place of a result.
            Assert.NotEqual("", ConvertTools.DeBase64("not base64!"));
        }

        [Fact]
        public void ConvertToolsHashAndFormat()
        {
            Config.Common.EncodingStr = "utf-8";
            // The standard MD5 and SHA-1 digests of "abc", printed as uppercase hex pairs joined
            // by dashes.
            Assert.Equal("90-01-50-98-3C-D2-4F-B0-D6-96-3F-7D-28-E1-7F-72", ConvertTools.MD5("abc"));
            Assert.Equal("A9-99-3E-36-47-06-81-6A-BA-3E-25-71-78-50-C2-6C-9C-D0-D8-9D", ConvertTools.SHA1("abc"));
            Assert.Equal("{\n    \"a\": 1\n}", Lf(ConvertTools.FormatJson("{\"a\":1}")));
            Assert.Equal("<a>\n    <b />\n</a>", Lf(ConvertTools.FormatXml("<a><b/></a>")));
            // Names are right-aligned to one more than the longest name: "sid" has 3 letters, so
            // "a" gets three leading spaces and "sid" one.
            Assert.Equal("   a = 1\n sid = x\n", Lf(ConvertTools.CookieFormat("a=1; sid=x")));
            // Only the first "=" splits name from value, so the Base64 padding "==" stays in the
            // value.
            Assert.Equal("sid = YQ==\n", Lf(ConvertTools.CookieFormat("sid=YQ==")));
            // A pair without "=" gives this fixed message instead of formatted text.
            Assert.Equal("格式化细节异常,建议检查下cookie格式.", ConvertTools.CookieFormat("novalue"));
        }

        /// <summary>WinLocalCaputre runs these as route's arguments: a host route to this machine through its gateway.</summary>
        [Fact]
        public void LocalCaptureRouteGoesThroughTheGateway()
        {
            NetItem n = new NetItem { IPAddress = "192.0.2.10", IPSubMask = "255.255.255.0", IPGateway = "192.0.2.1" };
            Assert.Equal("add 192.0.2.10 mask 255.255.255.255 192.0.2.1 metric 1", NetTools.GetRouterSctipt(true, n));
            Assert.Equal("delete 192.0.2.10", NetTools.GetRouterSctipt(false, n));
        }

        [Fact]
        public void QuotedPrintableRoundTripsLongLinesAndEscapes()
        {
            // Eighty "a" characters force soft line breaks, and the "=" and "é" must come out
            // escaped.
            string text = new string('a', 80) + " = é";
            string encoded = QuotedPrintable.Encode(text, Encoding.UTF8);
            Assert.All(encoded.Split('\n'), line => Assert.True(line.TrimEnd('\r').Length <= 76));
            Assert.Contains("=3D =C3=A9", encoded);
            Assert.Equal(text, QuotedPrintable.Decode(encoded, Encoding.UTF8));
            // Consecutive escapes are one byte run, also across a soft line break inside a character.
            Assert.Equal("中", QuotedPrintable.Decode("=E4=B8=AD", Encoding.UTF8));
            string zh = "é" + new string('中', 30); // the "é" makes the first soft break fall inside a "中"
            // Decoding must join a byte run split by a soft break before reading it as UTF-8, or
            // the split "中" would be lost.
            Assert.Equal(zh, QuotedPrintable.Decode(QuotedPrintable.Encode(zh, Encoding.UTF8), Encoding.UTF8));
        }

        [Fact]
        public void ToolsXmlRoundTripKeepsDictionaryEntries()
        {
            string path = TempFile("cmd.xml");
            var cmd = new CmdModel();
            // CmdList is keyed by name, and the round trip must keep both the key and the item
            // behind it.
            cmd.CmdList.Add("b64", new CmdItemModel { Title = "Base64", GroupName = "编码", FunStr = "EnBase64" });
            Tools.WriteByXML(cmd, path);
            CmdModel read = Tools.ReadByXML<CmdModel>(path);
            Assert.Equal("EnBase64", read.CmdList["b64"].FunStr);
        }

        [Fact]
        public void LanguageFileSetsNamedFieldsAndKeepsTheRest()
        {
            string path = TempFile("zh-CN.xml");
            File.WriteAllText(path, "<Lang><Version>1</Version><LangType>zh-CN</LangType><LangContentData>" +
                "<LangContent id=\"Length\">长度</LangContent></LangContentData></Lang>");
            // Only the field named by an id attribute is set; every other label keeps its default
            // text.
            LanguageMode mode = new LanguageManger().GetLanguage(path);
            Assert.Equal("长度", mode.Length);
            Assert.Equal(new LanguageMode().Bytes, mode.Bytes);
            // Every label has a default text; the language editor lists them with ToString.
            Assert.DoesNotContain(typeof(LanguageMode).GetFields(), f => f.GetValue(mode) == null);
            // A file that does not exist gives null rather than a mode of defaults.
            Assert.Null(new LanguageManger().GetLanguage(path + ".missing"));
        }

        [Theory]
        [InlineData("Chinese")]
        [InlineData("English")]
        public void ShippedLanguageFileSetsEveryLabelInItsLanguage(string lang)
        {
            // 019 ships the files with its Config folder, which the build copies beside the program.
            LanguageMode mode = new LanguageManger().GetLanguage(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "Languages", lang + ".xml"));
            Assert.NotNull(mode);
            var defaults = new LanguageMode();
            Assert.All(typeof(LanguageMode).GetFields(), f =>
            {
                Assert.False(string.IsNullOrWhiteSpace((string)f.GetValue(mode)), f.Name);
                // Each label must differ from its default, so a translation identical to the
                // default text also fails.
                Assert.NotEqual(f.GetValue(defaults), f.GetValue(mode));
            });
        }

        [Fact]
        public void HexEditorSelectionIsCountedInBytes()
        {
            var hex = new HexEditor();
            hex.LoadData(new byte[] { 0, 1, 2, 3, 4, 5, 6, 7 });
            Assert.Null(hex.GetSelectData()); // nothing selected yet
            // Start 2 and end 5 give length 3, so the selection covers the bytes at indexes 2, 3
            // and 4.
            hex.SelectData(2, 5);
            Assert.Equal(new[] { 2, 3 }, new[] { hex.SelectionStart, hex.SelectionLength });
            Assert.Equal(new byte[] { 2, 3, 4 }, hex.GetSelectData());
        }

        class FlagJob : NetAnalyzer.Unitls.Job.Job
        {
            public ManualResetEvent Ran = new ManualResetEvent(false);
            /// <summary>
            /// Setting the event lets the test wait for Run on another thread without polling.
            /// </summary>
            public override void Run() { Ran.Set(); }
        }

        [Fact]
        public void DailyJobIsDueTomorrowOnceTodaysTimeHasPassedAndRunsWhenStarted()
        {
            DateTime past = DateTime.Now.AddMinutes(-5);
            // The time five minutes ago has already passed today (or yesterday just after
            // midnight), so the next daily run falls a day later.
            var job = new FlagJob { TimerInfo = new TimerInfo { Day = -1, Hour = past.Hour, Minute = past.Minute, Second = past.Second } };
            DateTime expected = DateTime.Today.AddHours(past.Hour).AddMinutes(past.Minute).AddSeconds(past.Second);
            // Example: at 00:02 the past time is 23:57; today at 23:57 is still ahead, so it
            // becomes yesterday 23:57 and the next run is today at 23:57.
            if (expected > DateTime.Now) expected = expected.AddDays(-1); // 5 minutes ago was yesterday
            Assert.Equal(expected.AddDays(1), job.NextrunTime);

            TaskService.CreateTimerTaskService(job);
            // The job must run within 5 seconds of starting, even though its next scheduled time
            // is a day away.
            Assert.True(job.Ran.WaitOne(5000));
        }

        [Fact]
        public void Crc32AndGzip()
        {
            // "123456789" is the standard CRC-32 check input; the hash comes back as CB F4 39 26,
            // most significant byte first.
            Assert.Equal(new byte[] { 0xCB, 0xF4, 0x39, 0x26 }, new Crc32().ComputeHash(Encoding.ASCII.GetBytes("123456789")));
            byte[] data = Encoding.UTF8.GetBytes("NetAnalyzer NetAnalyzer NetAnalyzer");
            Assert.Equal(data, GzipHelper.UnGzip(GzipHelper.Gzip(data)));
            // Input that is not gzip data gives null instead of an exception.
            Assert.Null(GzipHelper.UnGzip(data));
        }
    }
}
