using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MangoScriptLib;
using Xunit;

namespace MangoScriptEditors.Tests
{
    // 各程序的“新建”模板和“运行”按钮所做的 006 调用（界面之外）
    public class EditorScriptTests
    {
        readonly TraceManager tm = new TraceManager();
        readonly List<TraceEventArgs> logs = new List<TraceEventArgs>();

        public EditorScriptTests() { tm.EventTraceLog += (s, e) => logs.Add(e); }

        static string Write(string name, string code)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name), code);
            return Path.Combine(dir, name);
        }

        static string Date(string template) => template.Replace("<DATE>", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

        static string[] Texts(TraceNode root) => new[] { root.Text }.Concat(root.SubNodes.Select(n => n.Text)).ToArray();

        void NoErrors() => Assert.DoesNotContain(logs, e => e.TraceLogType == TraceLogType.Error);

        [Fact]
        public void FenlerenNewScriptRunsOnHexData()
        {
            // 007 WinAddName（模板 0）写文件，运行：AssemCodeByFile + Analyse（十六进制编辑器的数据）
            string path = Write("Mango1.fenleren", Date(FenlerenExpress.Properties.Resources.MangoScript).Replace("<MangoScript>", "Mango1"));
            TraceNode root = tm.Analyse(new byte[] { 1, 2, 0xAB }, tm.AssemCodeByFile(path));
            Assert.Equal(new[] { "Mango1", "data : 01 02 AB " }, Texts(root));
            NoErrors();
        }

        [Fact]
        public void FenlerenEnumScriptIsShownThroughImport()
        {
            // 007 WinAddName（模板 1）：枚举脚本由其他脚本 import 后显示
            string dir = Path.GetDirectoryName(Write("kinds.fenleren", Date(FenlerenExpress.Properties.Resources.MangoScript_Enum).Replace("<enumName>", "kinds")));
            File.WriteAllText(Path.Combine(dir, "main.fenleren"), "import kinds.fenleren;\nblock main\n{\n    node k = get(0,1)display(\"kinds\");\n}\n");
            TraceNode root = tm.Analyse(new byte[] { 0 }, tm.AssemCodeByFile(Path.Combine(dir, "main.fenleren")));
            Assert.Equal("k : 选项1", Assert.Single(root.SubNodes).Text);
            NoErrors();
        }

        [Fact]
        public void VelviVelRunsDemoScriptOnItsDefaultData()
        {
            // 008 运行：空数据；007 的脚本示例以 set global ... as default 给出数据，007 收到它装入十六进制编辑器（008 新建用 007 的模板）
            byte[] shown = null;
            tm.SetDefaultDataEvent += (s, e) => shown = e.DefaultData;
            TraceNode root = tm.Analyse(new byte[0], tm.AssemCodeByFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScriptDemo", "demo.fenleren")));
            Assert.Equal(new[] { "示例", "ver : 01 ", "kind : 应答", "len : 3", "body : ABC" }, Texts(root));
            Assert.Equal(new byte[] { 1, 2, 0, 3, 0x41, 0x42, 0x43 }, shown);
            Assert.Equal(new[] { 0, 1, 2, 4 }, root.SubNodes.Select(n => n.Offset).ToArray());
            NoErrors();
        }

        [Fact]
        public void DataTraceRunsEditorText()
        {
            // 010 新建写入 TestCode；运行：编辑器文本经 AssemCode + Analyse
            TraceNode root = tm.Analyse(new byte[] { 0x10, 0x20 }, tm.AssemCode(NetAnalyzer.DataTrace.Properties.Resources.TestCode));
            Assert.Equal(new[] { "TestCode", "data : 10 20 " }, Texts(root));
            NoErrors();
        }
    }
}
