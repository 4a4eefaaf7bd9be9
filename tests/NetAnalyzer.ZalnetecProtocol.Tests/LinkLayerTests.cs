using System.Linq;
using System.Net;
using NetAnalyzer.ZalnetecProtocol;
using NetAnalyzer.ZalnetecProtocol.IPCP;
using Xunit;

namespace NetAnalyzer.ZalnetecProtocol.Tests
{
    internal static class Hex
    {
        /// <summary>"FF 01" -> {0xFF, 0x01}</summary>
        public static byte[] B(string hex)
        {
            return hex.Split(' ').Select(h => System.Convert.ToByte(h, 16)).ToArray();
        }
    }

    public class LinkLayerTests
    {
        [Fact]
        public void ArpRequestFieldsFollowTheLengthBytes()
        {
            var arp = new RawArpPacket(Hex.B("00 01 08 00 06 04 00 01 02 00 00 00 00 01 7F 00 00 01 00 00 00 00 00 00 7F 00 00 01"));
            Assert.Equal(HardLayers.Ethernet, arp.HardwareType);
            Assert.Equal(EthernetProtocolType.IPv4, arp.ProtocolType);
            Assert.Equal(RawARPOperation.Request, arp.Opcode);
            Assert.Equal(IPAddress.Loopback.GetAddressBytes(), arp.SourceProtocolAddress);
            Assert.Equal(new byte[6], arp.DestinationHardwareAddress);
            Assert.Equal(IPAddress.Loopback.GetAddressBytes(), arp.DestinationProtocolAddress);
        }

        [Fact]
        public void GreV0ReadsTheOptionalFieldsItsFlagsAnnounce()
        {
            // C, K and S set: checksum, key and sequence follow the 4 fixed bytes.
            var gre = new GREv0Packet(Hex.B("B0 00 08 00 12 34 00 00 01 02 03 04 00 00 00 05 AA"));
            Assert.Equal(GREVersion.GREv0, gre.Version);
            Assert.Equal(EthernetProtocolType.IPv4, gre.Protocol);
            Assert.Equal(0x1234, gre.Checksum);
            Assert.Equal("0x01020304", gre.Key);
            Assert.Equal(5, gre.SequenceNumber);
            Assert.Equal(16, gre.HeadLength);
            Assert.Equal(new byte[] { 0xAA }, gre.PayloadData);
        }

        [Fact]
        public void PppCarriesIpcpConfigureRequestWithAnAddressOption()
        {
            var ppp = new PPPPacket(Hex.B("80 21 01 07 00 0A 03 06 7F 00 00 01"));
            Assert.Equal(2, ppp.HeadLength);
            Assert.Equal(PPPProType.IPCP, ppp.Protocol);
            var ipcp = new IpcpPacket(ppp.PayloadData);
            Assert.Equal(IpcpCodeType.ConfigureRequest, ipcp.CodeType);
            Assert.Equal(7, ipcp.Identifier);
            Assert.Equal(10, ipcp.Length);
            Assert.Equal(OptionType.IPAddress, ipcp.ConfigureOptions.Option);
            Assert.Equal(IPAddress.Loopback.GetAddressBytes(), ipcp.ConfigureOptions.PayloadData);
        }
    }
}
