// 定义DataBase Description类
namespace NetAnalyzer.ZalnetecProtocol.OSPFv3
{
    //Database Description消息定义
    public struct DB_DescriptionFields
    {
        //count bytes
        public static readonly int ResBits = 1;
        /// <summary>
        /// Byte sizes in field order. Each Postion below adds the previous size, giving Options at
        /// 1, InterfaceMTU at 4, ResBits1 at 6, DBDescription at 7 and DDSequence at 8.
        /// </summary>
        public static readonly int Options = 3;
        public static readonly int InterfaceMTU = 2;
        public static readonly int ResBits1 = 1;
        public static readonly int DBDescription = 1;
        public static readonly int DDSequence = 4;

        //postion
        public static readonly int ResBitsPostion = 0;
        public static readonly int OptionsPostion = ResBitsPostion + ResBits;
        public static readonly int InterfaceMTUPostion = OptionsPostion + Options;
        public static readonly int ResBits1Postion = InterfaceMTUPostion + InterfaceMTU;
        public static readonly int DBDescriptionPostion = ResBits1Postion + ResBits1;
        public static readonly int DDSequencePostion = DBDescriptionPostion + DBDescription;
        public static readonly int PayloadPostion = DDSequencePostion + DDSequence;
        /// <summary>
        /// This is the same sum as PayloadPostion, 8 + 4 = 12, so both values name the fixed head
        /// length.
        /// </summary>
        public static readonly int PacketHeadLength = DDSequencePostion + DDSequence;
    }

}
