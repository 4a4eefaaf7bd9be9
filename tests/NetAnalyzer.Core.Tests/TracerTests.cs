using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetAnalyzer.Unitls.language;
using Xunit;

namespace NetAnalyzer.Core.Tests
{
    public partial class CaptureTests
    {
        [Fact]
        public void TreeShowsDnsFieldsFromZalnetec()
        {
            Read(WritePcap(Sample()));
            var nodes = new PacketTracer(null, new HightLightDrawText(), new LanguageMode { DNS = "DNS" }).Trace(PacketCaptureManager.CurrPacketList[1]);
            var dns = nodes.Last();
            Assert.Equal("DNS", dns.Text);
            Assert.Contains(dns.Nodes.Cast<System.Windows.Forms.TreeNode>(), n => n.Text.StartsWith("example.com") && ((SelectText)n.Tag).StartPostion == 42 + 12);
        }

        [Fact]
        public void PortBoundMangoScriptDecodesPayload()
        {
            string script = Temp("dns.fenleren");
            Directory.CreateDirectory(Path.GetDirectoryName(script));
            File.WriteAllText(script, "block main\n{\n    node id = get(0,2)uint16();\n}\n");
            PacketTracerExtension.traceFlags = new List<TraceFlag> { new TraceFlag { Flag = 53, IsVaild = true, TraceType = TraceType.Udp, MangoScriptPath = script } };
            Read(WritePcap(Sample()));
            var id = new PacketTracer(null, null, null).Trace(PacketCaptureManager.CurrPacketList[1]).Last().Nodes[0];
            Assert.Equal(("id : 4660", 42, 0), (id.Text, ((MangoModel)id.Tag).Postion, ((MangoModel)id.Tag).Node.Offset));
        }
    }
}
