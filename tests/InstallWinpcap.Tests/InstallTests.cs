using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace InstallWinpcap.Tests
{
    public class InstallTests
    {
        static void Run(string dir, string arg)
        {
            bool mono = Type.GetType("Mono.Runtime") != null;
            string exe = Path.Combine(dir, "InstallWinpcap.exe");
            var info = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + arg : arg)
            {
                UseShellExecute = false,
                WorkingDirectory = dir
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(info))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }

        [Fact]
        public void InstallWritesTheDriverMarkerAndUninstallRemovesIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            foreach (string f in new[] { "InstallWinpcap.exe", "install.bat", "uninstall.bat" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f), Path.Combine(dir, f));
            string marker = Path.Combine(dir, "driver");

            Run(dir, "I");
            Assert.True(File.Exists(marker));
            Run(dir, "U");
            Assert.False(File.Exists(marker));
        }
    }
}
