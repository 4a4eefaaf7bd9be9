using System.Linq;
using System.Net;
using System.Text;
using NetAnalyzer.ZalnetecProtocol;
using NetAnalyzer.ZalnetecProtocol.DNS;
using NetAnalyzer.ZalnetecProtocol.ICMPv4;
using Xunit;

namespace NetAnalyzer.ZalnetecProtocol.Tests
{
    public class TransportAndApplicationTests
    {
        [Fact]
        public void SctpSplitsItsChunksByTheirLength()
        {
            var sctp = new SCTPPacket(Hex.B("13 88 13 89 00 00 00 2A 00 00 00 00 00 03 00 08 DE AD BE EF 04 00 00 08 00 01 00 04"));
            Assert.Equal(5000, sctp.SourcePort);
            Assert.Equal(42, sctp.VerificationTag);
            Assert.Equal(2, sctp.ChunkList.Count);
            Assert.Equal(SctpChunkType.DATA, sctp.ChunkList[0].ChunkType);
            Assert.Equal(3, sctp.ChunkList[0].ChunkFlags);
            Assert.Equal(Hex.B("DE AD BE EF"), sctp.ChunkList[0].PayloadData);
            Assert.Equal(SctpChunkType.HEARTBEAT, sctp.ChunkList[1].ChunkType);
        }

        [Fact]
        public void IcmpEchoAndUnreachReadAfterTheHeader()
        {
            var echo = icmpv4Echo.CreatEcho(Hex.B("08 00 00 00 00 01 00 02 68 69"), 4);
            Assert.Equal(1, echo.Identifier);
            Assert.Equal(2, echo.SequenceNumber);
            Assert.Equal("hi", Encoding.ASCII.GetString(echo.PayloadData));
            var unreach = UnReach.Creat(Hex.B("03 04 00 00 00 00 05 DC 45"), 4);
            Assert.Equal(1500, unreach.NextHopMTU);
            Assert.Equal(new byte[] { 0x45 }, unreach.PayloadData);
        }

        [Fact]
        public void PgmOptionFlagsEachReadTheirOwnBit()
        {
            // Options 0x41: network-significant (N) and parity (P) set.
            var pgm = new PGMPacket(Hex.B("00 01 00 02 00 41 00 00 00 00 00 00 00 00 00 00"));
            Assert.Equal(new[] { 0, 1, 0, 1 }, new[] { pgm.E, pgm.N, pgm.T, pgm.P });
        }

        [Fact]
        public void DnsQueryAndPointerAnswerDecodeNamesAndAddress()
        {
            // Header, question a.bc type 0x0101 (CAA) IN, answer C0 0C A class 0x0101 ttl 3600 127.0.0.1.
            byte[] dns = Hex.B("00 07 81 80 00 01 00 01 00 00 00 00 01 61 02 62 63 00 01 01 00 01"
                + " C0 0C 00 01 01 01 00 00 0E 10 00 04 7F 00 00 01");
            var query = DnsQuery.CreatQuery(dns, 12);
            Assert.Equal("a.bc", query.name);
            Assert.Equal(257, (int)query.DnsType);
            Assert.Equal(10, query.Length);
            var answer = Assert.Single(DnsResponse.CreatResponse(dns, DnsQuery.Postion, 1, 0, 0));
            Assert.Equal(AnswerType.Answers, answer.AnswerType);
            Assert.Equal("a.bc", answer.name);
            Assert.Equal(3600, answer.TTL);
            Assert.Equal("127.0.0.1", answer.rescData);
            Assert.Equal(257, (int)answer.dnsClass);
            Assert.Equal(16, answer.length);
        }

        [Fact]
        public void TelnetCommandsSplitAtEachIacAndReadWindowSize()
        {
            var telnet = new TelnetPacket(Hex.B("FF FB 01 FF FA 1F 00 50 00 18 FF F0"));
            Assert.True(telnet.isCommandList);
            Assert.Equal(new[] { 0, 3, 10 }, telnet.CommandList.Select(r => r.Postion));
            Assert.Equal(TelnetCommandType.WILL, telnet.CommandList[0].TelnetCommadn);
            Assert.Equal(TelnetOptions.Echo, telnet.CommandList[0].TelnetOption);
            Assert.Equal(TelnetOptions.NegotiateAboutWindowSize, telnet.CommandList[1].TelnetOption);
            Assert.Equal("协商窗口长度: 宽80 长24", telnet.CommandList[1].SubOptionStrValue);
            Assert.Equal(TelnetCommandType.SE, telnet.CommandList[2].TelnetCommadn);
        }

        [Fact]
        public void FtpCommandLinesSplitWithTheirOffsets()
        {
            var lines = new FtpPacket(Encoding.ASCII.GetBytes("USER a\r\nPASS b\r\n")).CreatHeadList();
            Assert.Equal(new[] { 0, 8 }, lines.Select(l => l.Postion));
            Assert.Equal(new[] { 8, 8 }, lines.Select(l => l.Length));
            Assert.Equal("PASS b\r\\n\r\n", lines[1].Content);
        }
    }
}
