/*
 * Defines the 4-byte header that a PPP payload packet starts with: a 1-byte Code at offset 0, a
 * 1-byte Identifier at 1, and a 2-byte Length at 2, with the payload at 4.
 */
namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// RawPPP协议结构定义
    /// </summary>
    public struct RawPppPayloadPacketFields
    {
        public static readonly int Code = 1;
        public static readonly int Identifier = 1;
        public static readonly int Length = 2;

        public static readonly int CodePostion = 0;
        public static readonly int IdentifierPostion = CodePostion + Code;
        public static readonly int LengthPostion = IdentifierPostion + Identifier;
        /// <summary>
        /// Static initializers run in textual order, so this sum must stay below the fields it
        /// reads.
        /// </summary>
        public static readonly int PayloadPostion = LengthPostion + Length;
    }
}
