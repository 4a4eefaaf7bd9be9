/*
 * Gives RipPacket its header layout: command byte at 0, version byte at 1, two unused bytes at 2,
 * and route items from offset 4.
 */
using System;

namespace NetAnalyzer.ZalnetecProtocol
{
    internal struct RipFields
    {
        /// <summary>
        /// 定义各个字段的长度
        /// </summary>
        public static readonly int Command;
        public static readonly int Version;
        public static readonly int Unused;

        /// <summary>
        /// 定义各个字段的偏移
        /// </summary>
        public static readonly int CommandPostion;
        public static readonly int VersionPostion;
        public static readonly int UnusedPostion;

        // 从数据报开始处的偏移
        public static readonly int PayloadPostion;

        /// <summary>
        /// The assignments are ordered so that each offset is built from the one before it;
        /// reordering them would read fields that are still 0.
        /// </summary>
        static RipFields()
        {
            RipFields.Command = 1;
            RipFields.Version = 1;
            RipFields.Unused = 2;
            RipFields.CommandPostion = 0;
            RipFields.VersionPostion = RipFields.CommandPostion + RipFields.Command;
            RipFields.UnusedPostion = RipFields.VersionPostion + RipFields.Version;
            RipFields.PayloadPostion = RipFields.UnusedPostion + RipFields.Unused;
        }
    }
}
