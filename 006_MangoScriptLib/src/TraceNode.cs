/*
 * One entry of the analysis tree that TraceManager builds: display text, the script node or block
 * in Tag, its absolute Offset and Length, and its children.
 */
using System.Collections.Generic;
using MangoScriptLib;

namespace MangoScriptLib
{
    /// <summary>
    /// 数据分析中使用的节点
    /// </summary>
    public class TraceNode
    {
        public string Text { get; set; }
        public object Tag { get; set; }
        public int Offset { get; set; }
        public int Length { get; set; }
        public List<TraceNode> SubNodes { get; set; } = new List<TraceNode>();

        public int StartPostion { get; set; }
    }
}
