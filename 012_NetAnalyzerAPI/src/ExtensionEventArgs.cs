using System;

namespace NetAnalyzer.API
{
    /// <summary>
    /// 插件的消息通知参数
    /// </summary>
    public class ExtensionEventArgs:EventArgs
    {
        /// <summary>
        /// 引发了消息通知的文件名
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 引发了消息通知的插件名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 消息通知的类型
        /// </summary>
        public ExtensionMessageType ExtensionType { get; set; }
        /// <summary>
        /// 消息通知信息
        /// </summary>
        public string Message { get; set; }
    }
}
