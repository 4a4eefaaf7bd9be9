namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Byte layout of this header. Length is at 0 to 1, RripType at 2, and the payload starts at 3,
    /// which is also the header length.
    /// </summary>
    public struct TripFields
    {
        /// <summary>
        /// Length域占2个字节
        /// </summary>
        public readonly static int Length = 2;
        /// <summary>
        /// RripType域占1个字节
        /// </summary>
        public readonly static int RripType = 1;

        /// <summary>
        /// Length域位置0
        /// </summary>
        public readonly static int LengthPostion = 0;
        /// <summary>
        /// RripType域位置
        /// </summary>
        public readonly static int RripTypePostion = LengthPostion + Length;
        /// <summary>
        /// 数据内容域位置
        /// </summary>
        public readonly static int PayloadPostion = RripTypePostion + RripType;
        /// <summary>
        /// 首部长度=PayloadPostion
        /// </summary>
        public readonly static int PacketHeadLength = RripTypePostion + RripType;

    }
}
