/*
 * Checks that the ICMP echo, PGM and FTP parsers read fields at the right offsets. The Hex helper
 * turns space-separated hex pairs into the byte arrays they parse, and the routing tests use it
 * too.
 */
using System.Linq;
using System.Text;
using NetAnalyzer.ZalnetecProtocol;
using NetAnalyzer.ZalnetecProtocol.ICMPv4;
using Xunit;

namespace NetAnalyzer.ZalnetecProtocol.Tests
{
    internal static class Hex
    {
        /// <summary>"FF 01" -> {0xFF, 0x01}</summary>
        public static byte[] B(string hex)
        {
            // Tokens must be hex bytes separated by single spaces; each becomes one byte in order.
            return hex.Split(' ').Select(h => System.Convert.ToByte(h, 16)).ToArray();
        }
    }

    public class TransportAndApplicationTests
    {
        [Fact]
        public void IcmpEchoReadsAfterTheHeader()
        {
            // Offset 4 skips type, code and checksum: identifier 00 01 = 1, sequence 00 02 = 2,
            // and the last two bytes are the payload.
            var echo = icmpv4Echo.CreatEcho(Hex.B("08 00 00 00 00 01 00 02 68 69"), 4);
            Assert.Equal(1, echo.Identifier);
            Assert.Equal(2, echo.SequenceNumber);
            Assert.Equal("hi", Encoding.ASCII.GetString(echo.PayloadData));
        }

        [Fact]
        public void PgmOptionFlagsEachReadTheirOwnBit()
        {
            // Options 0x41: network-significant (N) and parity (P) set.
            var pgm = new PGMPacket(Hex.B("00 01 00 02 00 41 00 00 00 00 00 00 00 00 00 00"));
            // The values come in the order E, N, T, P, so only the N and P flags read 1.
            Assert.Equal(new[] { 0, 1, 0, 1 }, new[] { pgm.E, pgm.N, pgm.T, pgm.P });
        }

        [Fact]
        public void FtpCommandLinesSplitWithTheirOffsets()
        {
            var lines = new FtpPacket(Encoding.ASCII.GetBytes("USER a\r\nPASS b\r\n")).CreatHeadList();
            // Each line is 8 bytes counting its CRLF, so the second starts at offset 8.
            Assert.Equal(new[] { 0, 8 }, lines.Select(l => l.Postion));
            Assert.Equal(new[] { 8, 8 }, lines.Select(l => l.Length));
            Assert.Equal("PASS b\r\\n\r\n", lines[1].Content);
        }
    }
}
