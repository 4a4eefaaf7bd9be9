/*
 * Feeds hand-built OSPFv2 and RIPv2 bytes to the protocol parsers and checks each decoded field.
 * The OSPF tests share a 24-byte header: version, type, length, router and area IDs, checksum,
 * then zeroed authentication type and data.
 */
using System.Net;
using NetAnalyzer.ZalnetecProtocol;
using Xunit;

namespace NetAnalyzer.ZalnetecProtocol.Tests
{
    public class RoutingTests
    {
        // Router ID 127.0.0.1, area 0.
        const string Ids = "7F 00 00 01 00 00 00 00";

        /// <summary>
        /// The length 0x0030 = 48 is the 24-byte header plus a 24-byte Hello body: mask 4, interval
        /// 2, options 1, priority 1, dead interval 4, DR 4, BDR 4, and one 4-byte neighbour.
        /// </summary>
        [Fact]
        public void OspfV2HelloUsesTheV2Layout()
        {
            // Mask, interval 10, options E, priority 1, dead 40, DR 127.0.0.1, BDR 0.0.0.0, one neighbour.
            var ospf = new OSPFPacket(Hex.B("02 01 00 30 " + Ids + " 12 34 00 00 00 00 00 00 00 00 00 00"
                + " FF FF FF FF 00 0A 02 01 00 00 00 28 7F 00 00 01 00 00 00 00 7F 00 00 01"));
            Assert.Equal(OSPFType.Hello, ospf.Type);
            // The checksum is read from bytes 12 and 13 of the header, right after the area ID.
            Assert.Equal(0x1234, ospf.Checksum);
            var hello = ospf.GethelloPacket();
            Assert.Equal(IPAddress.Broadcast, hello.NetworkMask);
            Assert.Equal(10, hello.HelloInterval);
            // The options byte is 0x02, the E bit of OSPF options.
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
            // Type 03 is a Link State Request; length 0x24 = 36 is the 24-byte header plus one
            // 12-byte entry (LS type, link state ID, advertising router).
            var ospf = new OSPFPacket(Hex.B("02 03 00 24 " + Ids + " 00 00 00 00 00 00 00 00 00 00 00 00"
                + " 00 00 00 01 7F 00 00 01 00 00 00 00"));
            var req = Assert.Single(ospf.GetLSRequestPacketList());
            Assert.Equal((NetAnalyzer.ZalnetecProtocol.OSPF.LSType)1, req.LSType);
            Assert.Equal(IPAddress.Loopback, req.LinkStateID);
            Assert.Equal(IPAddress.Any, req.AdvertisingRouter);
        }

        [Fact]
        public void RipResponseListsItsRouteEntries()
        {
            // Command 02 (response) and version 02, then one 20-byte entry: family 2, route tag 7,
            // address, mask, next hop and metric 3, each field taken in network byte order.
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
    }
}
