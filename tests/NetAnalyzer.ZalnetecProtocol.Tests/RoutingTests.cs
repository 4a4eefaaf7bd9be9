using System.Net;
using NetAnalyzer.ZalnetecProtocol;
using Xunit;

namespace NetAnalyzer.ZalnetecProtocol.Tests
{
    public class RoutingTests
    {
        // Router ID 127.0.0.1, area 0.
        const string Ids = "7F 00 00 01 00 00 00 00";

        [Fact]
        public void OspfV2HelloUsesTheV2Layout()
        {
            // Mask, interval 10, options E, priority 1, dead 40, DR 127.0.0.1, BDR 0.0.0.0, one neighbour.
            var ospf = new OSPFPacket(Hex.B("02 01 00 30 " + Ids + " 12 34 00 00 00 00 00 00 00 00 00 00"
                + " FF FF FF FF 00 0A 02 01 00 00 00 28 7F 00 00 01 00 00 00 00 7F 00 00 01"));
            Assert.Equal(OSPFType.Hello, ospf.Type);
            Assert.Equal(0x1234, ospf.Checksum);
            var hello = ospf.GethelloPacket();
            Assert.Equal(IPAddress.Broadcast, hello.NetworkMask);
            Assert.Equal(10, hello.HelloInterval);
            Assert.Equal(1, hello.E);
            Assert.Equal(1, hello.RouterPriority);
            Assert.Equal(40, hello.RouterDeadInterval);
            Assert.Equal(IPAddress.Loopback, hello.DesignatendRouterIP);
            Assert.Equal(IPAddress.Any, hello.BackDesignatendRouterIP);
            Assert.Equal(new[] { IPAddress.Loopback }, hello.ActiveNeighborList);
        }

        [Fact]
        public void OspfV2LinkStateRequestsSplitIntoTwelveByteEntries()
        {
            var ospf = new OSPFPacket(Hex.B("02 03 00 24 " + Ids + " 00 00 00 00 00 00 00 00 00 00 00 00"
                + " 00 00 00 01 7F 00 00 01 00 00 00 00"));
            var req = Assert.Single(ospf.GetLSRequestPacketList());
            Assert.Equal((NetAnalyzer.ZalnetecProtocol.OSPF.LSType)1, req.LSType);
            Assert.Equal(IPAddress.Loopback, req.LinkStateID);
            Assert.Equal(IPAddress.Any, req.AdvertisingRouter);
        }

        [Fact]
        public void OspfV3HelloReadsItsTwoByteFields()
        {
            // Interface 5, priority 1, options, interval 10, dead 40, DR 127.0.0.1, BDR 0.0.0.0, one neighbour.
            var ospf = new OSPFv3Packet(Hex.B("03 01 00 28 " + Ids + " 00 00 00 00"
                + " 00 00 00 05 01 00 00 13 00 0A 00 28 7F 00 00 01 00 00 00 00 7F 00 00 01"));
            var hello = ospf.GethelloPacket();
            Assert.Equal(5, hello.InterfaceID);
            Assert.Equal(10, hello.HelloInterval);
            Assert.Equal(40, hello.RouterDeadInterval);
            Assert.Equal(IPAddress.Loopback, hello.DesignatedRouter);
            Assert.Equal(IPAddress.Any, hello.BackupDesignatedRouter);
            Assert.Equal(new[] { IPAddress.Loopback }, hello.ActiveNeighborList);
        }

        [Fact]
        public void RipResponseListsItsRouteEntries()
        {
            var rip = new RipPacket(Hex.B("02 02 00 00 00 02 00 07 7F 00 00 01 FF FF FF FF 00 00 00 00 00 00 00 03"));
            Assert.Equal(2, rip.Version);
            var item = Assert.Single(rip.RouterItem);
            Assert.Equal(2, item.AddressFamily);
            Assert.Equal(7, item.RouteTag);
            Assert.Equal("127.0.0.1", item.IPaddress);
            Assert.Equal(IPAddress.Broadcast.ToString(), item.NetMask);
            Assert.Equal(IPAddress.Any.ToString(), item.NextHop);
            Assert.Equal(3, item.Metric);
        }

        [Fact]
        public void RipngResponseListsItsRouteEntries()
        {
            var ripng = new RIPngPacket(Hex.B("02 01 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 01 00 07 80 01"));
            var entry = Assert.Single(ripng.GetRouterEnter());
            Assert.Equal(IPAddress.IPv6Loopback, entry.IPv6Prefix);
            Assert.Equal(7, entry.RouteTag);
            Assert.Equal(128, entry.PrefixLength);
            Assert.Equal(1, entry.Metric);
        }

        [Fact]
        public void BgpOpenMessageKeepsAsNumbersAboveInt16()
        {
            var bgp = new BgpPacket(Hex.B("FF FF FF FF FF FF FF FF FF FF FF FF FF FF FF FF 00 1D 01 04 FD E8 00 B4 7F 00 00 01 00"));
            Assert.Equal(BgpType.Open, bgp.Type);
            Assert.Equal(29, bgp.Length);
            var open = bgp.GetOpenMessage();
            Assert.Equal(4, open.Version);
            Assert.Equal(65000, open.MyAs);
            Assert.Equal(180, open.HoldTime);
            Assert.Equal(IPAddress.Loopback, open.Identifier);
            Assert.Equal(0, open.OptionalParametersLength);
        }

        [Fact]
        public void EgpHeaderFieldsSitAtTheirRfc904Offsets()
        {
            var egp = new EGPPacket(Hex.B("02 05 00 01 AB CD 00 2A 00 09 EE"));
            Assert.Equal(EgpType.NeighborReachability, egp.Type);
            Assert.Equal(1, egp.Status);
            Assert.Equal(0xABCD, egp.Checksum);
            Assert.Equal(42, egp.AutonomousSystem);
            Assert.Equal(9, egp.Sequence);
            Assert.Equal(new byte[] { 0xEE }, egp.PayloadData);
        }
    }
}
