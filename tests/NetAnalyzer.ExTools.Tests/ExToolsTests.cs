/*
 * Builds a password-protected package file from a folder, reads its header, checks the password
 * and installs it under a mods folder. It also checks that packages whose root folder or zip
 * entries point outside that folder are refused before anything is written. xUnit creates a new
 * instance for each test, so each test works in its own temp folder, made in the constructor and
 * deleted recursively in Dispose.
 */
using System;
using System.IO;
using Ionic.Zip;
using NetAnalyzer.Models;
using NetAnalyzer.Unitls;
using Xunit;

namespace NetAnalyzer.ExTools.Tests
{
    /// <summary>
    /// PackageTools takes its folders as arguments, so a temp folder stands in for Config.ModsPath.
    /// </summary>
    public class PackageToolsTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so each instance gets a distinct
        /// folder name.
        /// </summary>
        readonly string tmp = Path.Combine(Path.GetTempPath(), "extools_" + Guid.NewGuid().ToString("N"));

        public PackageToolsTests() { Directory.CreateDirectory(tmp); }

        public void Dispose() { Directory.Delete(tmp, true); }

        [Fact]
        public void BuildReadAndInstall()
        {
            string src = Path.Combine(tmp, "Dns");
            Directory.CreateDirectory(Path.Combine(src, "sub"));
            File.WriteAllText(Path.Combine(src, "a.txt"), "hello");
            File.WriteAllBytes(Path.Combine(src, "sub", "b.bin"), new byte[] { 0, 1, 2, 255 });
            string pim = Path.Combine(tmp, "Dns.pim");

            // Arguments are the source folder, output file, package name, password and description
            // text.
            Assert.True(PackageTools.BuildPackageFile(src, pim, "Dns", "pwd", "说明"));

            PackageModel info = PackageTools.GetPackageInfo(pim);
            Assert.Equal("Dns", info.PackageName);
            Assert.Equal("说明", info.Content);
            Assert.Equal("Dns", info.PackageRootDir);
            // The stored zip ends with its end-of-central-directory record (no buffer padding).
            Assert.Equal(0x06054b50, BitConverter.ToInt32(info.ZipData, info.ZipData.Length - 22));
            // ValidPackage compares the given password with the package: "pwd" passes and any
            // other fails.
            Assert.True(PackageTools.ValidPackage(pim, "pwd"));
            Assert.False(PackageTools.ValidPackage(pim, "bad"));

            string mods = Path.Combine(tmp, "Mods");
            // Files land under mods joined with PackageRootDir, here mods/Dns, keeping the sub
            // folder layout.
            Assert.True(PackageTools.ExtractPacketageFile(pim, mods));
            Assert.Equal("hello", File.ReadAllText(Path.Combine(mods, "Dns", "a.txt")));
            Assert.Equal(new byte[] { 0, 1, 2, 255 }, File.ReadAllBytes(Path.Combine(mods, "Dns", "sub", "b.bin")));
        }

        [Theory]
        [InlineData("x", "../evil.txt")]
        [InlineData("../evil", "a.txt")]
        public void EscapingPackageIsRefused(string rootDir, string entry)
        {
            // The archive always holds "a.txt"; only the case whose entry is not "a.txt" adds the
            // escaping entry. In the other case the escape comes from the root folder "../evil"
            // instead.
            var ms = new MemoryStream();
            using (ZipFile zip = new ZipFile())
            {
                zip.Password = "k";
                zip.AddEntry("a.txt", "ok");
                if (entry != "a.txt") zip.AddEntry(entry, "bad");
                zip.Save(ms);
            }
            string pim = Path.Combine(tmp, "bad.pim");
            // Writing the model directly with Tools.WriteByXML lets the test set a root folder and
            // entries that BuildPackageFile would take from a real folder; Key matches the zip
            // password so only the path check can fail.
            Tools.WriteByXML(new PackageModel { Key = "k", PackageRootDir = rootDir, ZipData = ms.ToArray() }, pim);
            string mods = Path.Combine(tmp, "Mods");

            // Directory.GetFiles lists files only, so an empty Mods folder left behind would still
            // pass the check that follows.
            Assert.Throws<InvalidDataException>(() => PackageTools.ExtractPacketageFile(pim, mods));
            // Nothing is written, not even the entries that stay inside.
            Assert.Equal(new[] { pim }, Directory.GetFiles(tmp, "*", SearchOption.AllDirectories));
        }
    }
}
