using System;
using System.Collections.Generic;
namespace MangoScriptLib
{
    /// <summary>
    /// 节点
    /// </summary>
    [Serializable]
    public class Node : TraceBase
    {
        /// <summary>
        /// 函数列表
        /// </summary>
        public List<Function> FunctionList { get; set; } = new List<Function>();
        /// <summary>
        /// 子节点
        /// </summary>
        public List<Node> SubNode { get; set; } = new List<Node>();
        /// <summary>
        /// 函数编码
        /// </summary>
        public string FunctionCode { get; set; }
        /// <summary>
        /// The previous node in sequence, kept alongside ParentNode for navigating the tree.
        /// </summary>
        public Node PreNode { get; set; }
        /// <summary>
        /// 是否是Switch分支
        /// </summary>
        public bool IsSwitchNode { get; set; }
        /// <summary>
        /// 是否是循环分支
        /// </summary>
        public bool IsWhileNode { get; set; }
        /// <summary>
        /// 当前节点下面的更多循环
        /// </summary>
        public List<Node> WhileNodes { get; set; } = new List<Node>();
        /// <summary>
        /// 父节点
        /// </summary>
        public Node ParentNode { get; set; }
        /// <summary>
        /// Switch块映射
        /// </summary>
        public SwitchBlockMap SwitchBlockMap { get; set; } = new SwitchBlockMap();
        /// <summary>
        /// 父Block
        /// </summary>
        public Block Parent { get; set; }
        /// <summary>
        /// 抽取的偏移
        /// </summary>
        public int Offset { get; set; }
        /// <summary>
        /// 抽取的长度
        /// </summary>
        public int Length { get; set; }
        /// <summary>
        /// 抽取的数据
        /// </summary>
        public Byte[] SelectData { get; set; }
        /// <summary>
        /// 计算的值
        /// </summary>
        public object Value { get; set; }
        /// <summary>
        /// Display text for the node, kept apart from the computed Value.
        /// </summary>
        public string Text { get; set; }
    }
}
