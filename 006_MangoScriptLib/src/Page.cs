/*
 * Serializable description of one page of a script. It holds string-keyed dictionaries of blocks,
 * display entries and block text, plus the main block, a main-page flag and a file path. The
 * dictionaries are SerDictionary instances that start empty, so they can be written as XML.
 */
using System;
namespace MangoScriptLib
{
    /// <summary>
    /// 页面
    /// </summary>
    [Serializable]
    public class Page : TraceBase
    {
        public MangoScriptLib.SerDictionary<string, Block> BlockDic { get; set; } = new MangoScriptLib.SerDictionary<string, Block>();
        /// <summary>
        /// 显示列表
        /// </summary>
        public MangoScriptLib.SerDictionary<string, Enum> DisplayList { get; set; } = new MangoScriptLib.SerDictionary<string, Enum>();
        /// <summary>
        /// Block内容
        /// </summary>
        public MangoScriptLib.SerDictionary<string, String> BlockContents { get; set; } = new MangoScriptLib.SerDictionary<string, String>();
        public Block MainBlock { get; set; }
        /// <summary>
        /// 是否是主要页
        /// </summary>
        public bool IsMainPage { get; set; }
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath { get; set; }
    }
}
