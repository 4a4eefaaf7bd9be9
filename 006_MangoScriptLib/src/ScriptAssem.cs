/*
 * Serializable root of a parsed script, holding the main page, string-keyed pages, blocks, display
 * entries and dim values, plus default names. LibTools consults DimDataList when a [field]
 * reference matches no node.
 */
using System;
namespace MangoScriptLib
{
    /// <summary>
    /// 脚本组件
    /// </summary>
    [Serializable]
    public class ScriptAssem : TraceBase
    {
        public Page MainPage { get; set; }
        public SerDictionary<string, Page> Pages { get; set; } = new SerDictionary<string, Page>();
        public SerDictionary<string, Block> BlockDic { get; set; } = new SerDictionary<string, Block>();
        public SerDictionary<string, Enum> DisplayList { get; set; } = new SerDictionary<string, Enum>();
        public SerDictionary<string, string> DimDataList { get; set; } = new SerDictionary<string, string>();
        public string DefaultDataName { get; set; }
        public string DefaulteCode { get; set; }
    }
}
