using System;
namespace MangoScriptLib
{
    /// <summary>
    /// 流程
    /// </summary>
    [Serializable]
    public class Next : TraceBase
    {
        /// <summary>
        /// 标识关系结构对
        /// </summary>
        public MangoScriptLib.SerDictionary<string, string> FlagDic { get; set; } = new MangoScriptLib.SerDictionary<string, string>();
    }
}
