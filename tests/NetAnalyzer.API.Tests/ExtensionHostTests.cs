using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using Microsoft.CSharp;
using NetAnalyzer.Unitls;
using Xunit;

namespace NetAnalyzer.API.Tests
{
    /// <summary>
    /// Config lives beside the running program (Application.StartupPath), under a test run the
    /// test host's folder: give it the shipped Config folder and an empty Mods folder for the run,
    /// and remove the folders it makes there afterwards.
    /// </summary>
    public class StartupFolders : IDisposable
    {
        static readonly string root = System.Windows.Forms.Application.StartupPath;
        readonly List<string> made = new List<string>();

        public StartupFolders()
        {
            foreach (string d in new[] { "Config", "log", "MangoScripts", "Temp" })
                if (!Directory.Exists(Path.Combine(root, d))) made.Add(Path.Combine(root, d));
            made.Add(Path.Combine(root, "Mods"));
            Dispose();
            Directory.CreateDirectory(Path.Combine(root, "Config"));
            foreach (string f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config")))
                File.Copy(f, Path.Combine(root, "Config", Path.GetFileName(f)), true);
            GC.KeepAlive(Config.ModsPath); // reads the config now, while the folder is there
        }

        public void Dispose()
        {
            foreach (string d in made)
                if (Directory.Exists(d)) Directory.Delete(d, true);
        }
    }

    public class ExtensionHostTests : IClassFixture<StartupFolders>
    {
        static string Mod(string dir, string name, string text)
        {
            string d = Path.Combine(Config.ModsPath, dir);
            Directory.CreateDirectory(d);
            File.WriteAllText(Path.Combine(d, name), text);
            return Directory.GetFiles(Directory.GetDirectories(Config.ModsPath).Single(p => p.EndsWith(dir)))[0];
        }

        static string Script(string msg) =>
            "namespace Scripts { public class FrmScriptsClass : NetAnalyzer.API.ExBase { public override void OnInite() { NetAnalyzer.API.Ex.Log(\"" + msg + "\"); } } }";

        const string Plugin = "public class TestPlug : NetAnalyzer.API.ExBase, NetAnalyzer.API.IPlugins {" +
            " public string PluginName { get { return \"p\"; } } public string Version { get { return \"1\"; } }" +
            " public string PluginAuthor { get { return \"\"; } } public string PluginUrl { get { return \"\"; } }" +
            " public string PluginDescription { get { return \"\"; } }" +
            " public System.Windows.Media.Imaging.BitmapSource Icon { get { return null; } }" +
            " public override void OnInite() { NetAnalyzer.API.Ex.Log(\"init plug\"); } }";

        [Fact]
        public void IniteModsLoadsPluginsAndScriptsAndReportsEveryStep()
        {
            Directory.CreateDirectory(Path.Combine(Config.ModsPath, "plug"));
            var build = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters(
                new[] { typeof(ExBase).Assembly.Location }, Path.Combine(Config.ModsPath, "plug", "TestPlug.dll")), Plugin);
            Assert.False(build.Errors.HasErrors);
            Mod("script", "a.cs", Script("init script"));
            string ignored = Mod("ign", "b.cs", Script("init ignored"));
            string broken = Mod("broken", "c.cs", "namespace Scripts { class {");
            Tools.WriteByXML(new List<string> { ignored }, Config.ModsIgnoreFile);
            var log = new List<ExtensionEventArgs>();
            Ex.ExtensionLoadOutput += (s, e) => log.Add(e);

            Ex.IniteMods();

            Assert.Equal("TestPlug", Ex.PluginList.Single().Item.GetType().Name);
            Assert.Equal(new[] { "a.cs", "b.cs" }, Ex.ScripsList.Select(s => s.FileName).OrderBy(n => n));
            Assert.Equal(new[] { ignored }, Ex.ModsIgnoreList);
            Assert.Equal(new[] { "a.cs", "b.cs", "TestPlug.dll" },
                log.Where(e => e.ExtensionType == ExtensionMessageType.Info && e.Name != "").Select(e => e.Name).OrderBy(n => n));
            // The broken script is reported, not thrown. The hooks of every mod not ignored run;
            // with no host UI given (the ribbon and menus are null here), the first host access
            // fails and is reported for that mod alone.
            var errors = log.Where(e => e.ExtensionType == ExtensionMessageType.Error).ToList();
            Assert.Equal(broken, errors[0].FileName);
            Assert.Equal(new[] { "c.cs", "TestPlug", "Scripts.FrmScriptsClass" }, errors.Select(e => e.Name));
            Assert.Equal(new[] { "init plug", "init script" }, log.Where(e => e.Message.StartsWith("init")).Select(e => e.Message));
        }
    }
}
