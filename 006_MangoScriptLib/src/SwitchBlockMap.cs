using System;
namespace MangoScriptLib
{
    /// <summary>
    /// 选择器结构
    /// </summary>
    [Serializable]
    public class SwitchBlockMap
    {
        /// <summary>
        /// 多个选择器
        /// </summary>
        public SerDictionary<uint, Block> SwitchBlocks { get; set; } = new SerDictionary<uint, Block>();
        /// <summary>
        /// 默认值
        /// </summary>
        public Block DefBlock { get; set; }
    }
}
