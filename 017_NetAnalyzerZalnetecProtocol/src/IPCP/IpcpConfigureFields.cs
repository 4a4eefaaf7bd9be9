    
/*
 * Offsets of an IPCP configuration option: one type byte at 0, one length byte at 1, and payload
 * from 2. Each position is the previous position plus its size.
 */
namespace NetAnalyzer.ZalnetecProtocol.IPCP
{
    public struct IpcpConfigureFields
    {
        public readonly static int Option = 1;
        public readonly static int Length = 1;
        public readonly static int OptionPostion = 0;
        public readonly static int LengthPostion = OptionPostion + Option;
        public readonly static int PayloadPostion = LengthPostion + Length;
    }
}
