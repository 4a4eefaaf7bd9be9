/*
 * A mutable value type with public, unchecked fields; assigning it copies all three.
 */
namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>应用层命令行中的一行: 起始位置、长度(含 '\n')与显示内容</summary>
    public struct CommandTypeHead
    {
        public int Postion;
        public int Length;
        public string Content;
    }
}
