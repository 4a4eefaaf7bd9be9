using System;





namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// 查找选项。
    /// </summary>
    [Flags]
    public enum FindOptions
    {
        /// <summary>
        /// 无。
        /// </summary>
        None = 0,
        /// <summary>
        /// 查找时匹配字母大小写。
        /// </summary>
        MatchCase = 1,
        /// <summary>
        /// 查找时匹配整个单词。
        /// </summary>
        MatchWholeWord = 2
    }
}
