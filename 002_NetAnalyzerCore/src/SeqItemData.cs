/*
 * Plain data for one row of the TCP/UDP sequence diagram, plus the protocol and TCP row-state
 * enums; there is no logic here.
 */
using System;

namespace NetAnalyzer.Core
{
    public enum ProtocolType { Tcp, Udp }

    public enum TcpSeqType { NORMAL, LENERROR }

    /// <summary>
    /// TCP/UDP时序图中的一行
    /// </summary>
    public class SeqItemData
    {
        //与连接发起方同向
        public bool IsSame { get; set; }
        public int Length { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Content { get; set; }
        public ProtocolType ProType { get; set; }
        //如 "ACK SYN"
        public string TcpFlag { get; set; }
        public TcpSeqType TcpSeqType { get; set; }
        public string TcpErrorMessage { get; set; }
        //-1表示无
        public int TcpWinSize { get; set; } = -1;
        /// <summary>
        /// Window size of the opposite direction; it also defaults to -1, meaning no value.
        /// </summary>
        public int TcpOppositeWinSize { get; set; } = -1;
        //距上一个包的时间
        public TimeSpan KeepTime { get; set; }
    }
}
