using System;

namespace NetAnalyzer.API
{
    /// <summary>
    /// 加载的CSScript脚本扩展的封装
    /// </summary>
    [Serializable]
    public class ScriptItem
    {
        /// <summary>
        /// 脚本的实例
        /// </summary>
        public ExBase Item { get; set; }
        /// <summary>
        /// 脚本的文件名
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 脚本的路径
        /// </summary>
        public string FilePath { get; set; }
    }
}
