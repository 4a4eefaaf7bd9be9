using System;

namespace NetAnalyzer.API
{
    /// <summary>
    /// 加载的插件类的封装
    /// </summary>
    [Serializable]
    public class PlugeItem
    {
        /// <summary>
        /// 插件的实例
        /// </summary>
        public IPlugins Item { get; set; }
        /// <summary>
        /// 插件的文件名
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 插件的路径
        /// </summary>
        public string FilePath { get; set; }
    }
}
