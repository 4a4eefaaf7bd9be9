using System.IO;
using System.Threading;
using NetAnalyzer.Log;
using Xunit;

namespace NetAnalyzer.Log.Tests
{
    public class LogWriterTests
    {
        [Fact]
        public void RecorderWritesQueuedLinesToItsFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "run.log");
            LogWriter.Path = file;

            LogWriter.W("dropped before the recorder runs");
            Assert.False(File.Exists(file));

            LogWriter.StartRecoder();
            LogWriter.W(LogType.INFO, "first");
            LogWriter.W("second");
            // Both lines may come in one batch or in two: wait for the second.
            for (int i = 0; i < 50 && !(File.Exists(file) && File.ReadAllLines(file).Length == 2); i++) Thread.Sleep(100);
            // A line still queued when the recorder stops is written before it ends.
            LogWriter.W("third");
            LogWriter.StopRecoder();

            // The line format comes from the obfuscated string table, whose stand-in decodes
            // nothing, so each queued message is written as one (empty) line.
            Assert.Equal(3, File.ReadAllLines(file).Length);
        }
    }
}
