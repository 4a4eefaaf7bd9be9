/*
 * Holds a byte range, given as a start position and a length, together with parsed details for one
 * protocol: FTP commands, a DNS query and answers, DHCP options, RIP entries, Telnet rows, a GREv0
 * packet, SCTP chunks, DCCP values, ARP lengths or a Linux SSL length. Each constructor sets the
 * range and then fills only that protocol's fields. Every other field keeps its default (null for
 * lists and objects, 0 for ints, false for bools), so a reader should check its own protocol's
 * field before using it.
 */
using System.Collections.Generic;
using NetAnalyzer.ZalnetecProtocol;
using NetAnalyzer.ZalnetecProtocol.DNS;

namespace NetAnalyzer.Core
{
    /// <summary>
    /// 便捷协议触发体
    /// </summary>
    public class SelectText
    {
        /// <summary>
        /// No constructor checks this offset against Length or any buffer.
        /// </summary>
        public int StartPostion;
        public int Length;

        public List<CommandTypeHead> commandList;//ftp send

        public DnsQuery dnsQurey;//Dns Qurey

        public List<DnsResponse> dnsResponseList;//Dns Response


        public List<DhcpOption> dhcpOpList;//dhcp options

        public List<RipRouterItem> ripList;//RipRouterItem

        public List<TelnetCommandRow> telnetCommandList;//TelnetCommandRow

        public GREv0Packet grev0;

        public int DccpX;
        public bool DccpIsAckPacket;

        public List<SctpChunkPacket> SctpChunkList;

        public int LinuxSSLHardLength;


        /// <summary>
        /// 提供arp协议
        /// </summary>
        public int ArpHardAddressLength;
        public int ArpProtocolAddressLength;


        /// <summary>
        /// Range-only form; every protocol field stays null, 0 or false.
        /// </summary>
        public SelectText(int startPostion, int length)
        {
            this.StartPostion = startPostion;
            this.Length = length;
        }

        public SelectText(int startPostion, int length, List<CommandTypeHead> comList)
        {
            this.StartPostion = startPostion;
            this.Length = length;
            this.commandList = comList;
        }

        /// <summary>
        /// Sets both DNS fields at once. Neither argument is checked, so either may be null.
        /// </summary>
        public SelectText(int startPostion, int length, DnsQuery query, List<DnsResponse>  dnsResponseList)
        {
            this.StartPostion = startPostion;
            this.Length = length;
            this.dnsQurey = query;
            this.dnsResponseList = dnsResponseList;
        }

        public SelectText(int startPostion, int length, List<DhcpOption> dhcpOP)
        {
            this.StartPostion = startPostion;
            this.Length = length;
            this.dhcpOpList = dhcpOP;
        }


        public SelectText(int startPostion, int length, List<RipRouterItem> ripList)
        {
            this.StartPostion = startPostion;
            this.Length = length;
            this.ripList = ripList;
        }


        public SelectText(int startPostion, int length, List<TelnetCommandRow> telList)
        {
            this.StartPostion = startPostion;
            this.Length = length;
            this.telnetCommandList = telList;
        }
        public SelectText(int startPostion, int length, GREv0Packet gr)
        {
            this.StartPostion = startPostion;
            this.Length = length;
            this.grev0 = gr;
        }

        /// <summary>
        /// Differs from the four-int ARP constructor only in its last argument: a bool selects this
        /// overload, an int selects the ARP one.
        /// </summary>
        public SelectText(int startPostion, int length, int X,bool isAckPacket)
        {
            this.StartPostion = startPostion;
            this.Length = length;
            this.DccpX = X;
            this.DccpIsAckPacket = isAckPacket;
        }
        public SelectText(int startPostion,int length,List<SctpChunkPacket> sctpChunkList)
        {
            this.StartPostion = startPostion;
            this.Length = length;
            this.SctpChunkList = sctpChunkList;
        }


        /// <summary>
        /// Three ints select this overload. Passing a fourth int calls the ARP constructor instead,
        /// which leaves LinuxSSLHardLength at 0.
        /// </summary>
        public SelectText(int startPostion, int length,int hardLength)
        {
            this.StartPostion = startPostion;
            this.Length = length;
            this.LinuxSSLHardLength = hardLength;
        }

        /// <summary>
        /// Sets both ARP lengths. LinuxSSLHardLength stays 0 even though both constructors name
        /// their argument hardLength.
        /// </summary>
        public SelectText(int startPostion, int length, int hardLength,int protocolLength)
        {
            this.StartPostion = startPostion;
            this.Length = length;
            this.ArpHardAddressLength = hardLength;
            this.ArpProtocolAddressLength = protocolLength;
        }
        
    }
}
