/*
 * Holds RIPngPacket's byte layout: command at offset 0, version at 1, a two-byte field at 2, and
 * payload from offset 4.
 */
using System;

namespace NetAnalyzer.ZalnetecProtocol
{
    public struct RIPngFields
    {
        
        /// <summary>
        /// 定义各个字段的长度
        /// </summary>
        public static readonly int Command = 1;
        public static readonly int Version = 1;
        public static readonly int RecBits = 2;

        /// <summary>
        /// 定义各个字段的偏移
        /// </summary>
        public static readonly int CommandPostion = 0;
        /// <summary>
        /// Static initializers run in textual order, so moving this line above its inputs would
        /// read them as 0.
        /// </summary>
        public static readonly int VersionPostion = CommandPostion + Command;
        public static readonly int RecBitsPostion = VersionPostion + Version;

        // 从数据报开始处的偏移
        public static readonly int PayloadPostion = RecBitsPostion + RecBits;
    }
}
