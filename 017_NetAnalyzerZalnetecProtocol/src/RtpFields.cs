/*
 * Lays out the fixed RTP header used by RtpPacket: byte 0 holds version, P, X and CC, and byte 1
 * holds the marker and payload type. The sequence number follows at 2, the timestamp at 4, SSRC at
 * 8 and CSRC from 12.
 */
namespace NetAnalyzer.ZalnetecProtocol
{
    public struct RtpFields
    {
        /// <summary>
        /// 定义各个字段的长度
        /// 包括版本号（V）、填充（P）、扩展（X）、CSRC计数器（CC）、标示（M）、有效载荷类型（PT）、序号（sequence number）、时间戳（timestamp）和同步信源（SSRC）标识符和特约信源列表（CSRC）。 
        /// </summary>
        public static readonly int VerPXCC = 1;
        public static readonly int MarkPayloadType = 1;
        public static readonly int SequenceNumber = 2;
        public static readonly int Timestamp = 4;
        public static readonly int SSRC = 4;
        /// <summary>
        /// Size of a single CSRC entry; RtpPacket multiplies it by CC to get the length of the
        /// list.
        /// </summary>
        public static readonly int CSRC = 4;

        /// <summary>
        /// 定义各个字段的偏移
        /// </summary>
        public static readonly int VerPXCCPostion = 0;
        /// <summary>
        /// Each offset is the previous offset plus its size, which relies on static initializers
        /// running in textual order.
        /// </summary>
        public static readonly int MarkPayloadTypePostion = VerPXCCPostion + VerPXCC;
        public static readonly int SequenceNumberPostion = MarkPayloadTypePostion + MarkPayloadType;
        public static readonly int TimestampPostion = SequenceNumberPostion + SequenceNumber;
        public static readonly int SSRCPostion = TimestampPostion + Timestamp;
        /// <summary>
        /// CSRC is one 4-byte entry per CC count; PayloadPostion holds for CC = 1 only.
        /// </summary>
        public static readonly int CSRCPostion = SSRCPostion + SSRC;

        // 从数据报开始处的偏移
        public static readonly int PayloadPostion = CSRCPostion + CSRC;
    }
}
