/*
 * Serializable set of command items keyed by string; CmdList starts empty rather than null.
 */
using System;

namespace NetAnalyzer.Unitls.FileModel
{
    /// <summary>
    /// 命令数据结构
    /// </summary>
    [Serializable]
    public class CmdModel
    {
        public SerDictionary<string, CmdItemModel> CmdList { get; set; } = new SerDictionary<string, CmdItemModel>();
    }
}
