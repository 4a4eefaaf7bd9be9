/*
 * Serializable record for one command: a title, a group name and two command strings, one of them
 * with arguments.
 */
using System;

namespace NetAnalyzer.Unitls.FileModel
{
    /// <summary>
    /// 命令数据结构
    /// </summary>
    [Serializable]
    public class CmdItemModel
    {
        public string Title { get; set; }
        public string GroupName { get; set; }
        public string FunStr { get; set; }
        public string FunStrWithArgs { get; set; }
    }
}
