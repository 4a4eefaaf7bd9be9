using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace NetAnalyzer.Components.Tests
{
    /// <summary>
    /// FilterListForm keeps its filter history in StartupPath\FilterList.xml. WinForms under Mono
    /// needs an X display, so these tests run under xvfb-run.
    /// </summary>
    public class FilterListFormTests : IDisposable
    {
        readonly string file = Path.Combine(Application.StartupPath, "FilterList.xml");

        public FilterListFormTests() { File.Delete(file); }

        public void Dispose() { File.Delete(file); }

        string[] Saved() => XDocument.Load(file).Root.Elements("Filter").Select(e => e.Value).ToArray();

        [Fact]
        public void AddFilterKeepsEachFilterOnceTrimmed()
        {
            using (var form = new FilterListForm())
            {
                form.AddFilter("  tcp port 80 ");
                form.AddFilter("tcp port 80");
                form.AddFilter("");
                form.AddFilter("udp");
            }
            Assert.Equal(new[] { "tcp port 80", "udp" }, Saved());
        }

        [Fact]
        public void LoadListsHistoryAfterExamplesAndDeleteRemovesIt()
        {
            using (var form = new FilterListForm())
            {
                form.AddFilter("arp");
                form.AddFilter("icmp");
            }
            using (var form = new FilterListForm())
            {
                form.Show();
                ListBox list = form.Controls.OfType<ListBox>().Single();
                // 15 fixed rows: the two headings and 13 examples.
                Assert.Equal(new object[] { "arp", "icmp" }, list.Items.Cast<object>().Skip(15).ToArray());
                list.SelectedIndex = 15;
                form.Controls.OfType<Button>().Single(b => b.Text == "删  除").PerformClick();
                Assert.Equal(new object[] { "icmp" }, list.Items.Cast<object>().Skip(15).ToArray());
            }
            Assert.Equal(new[] { "icmp" }, Saved());
        }
    }
}
