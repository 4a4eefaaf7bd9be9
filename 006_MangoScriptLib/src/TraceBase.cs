namespace MangoScriptLib
{
    /// <summary>
    /// 基础类
    /// </summary>
    [System.Serializable]
    public class TraceBase
    {
        /// <summary>
        /// 页面名称
        /// </summary>
        public string PageName { get; set; }
        /// <summary>
        /// 基础名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 基础对象的全部代码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 基础对象的内部代码
        /// </summary>
        public string InnerCode { get; set; }
        /// <summary>
        /// 主要存储 视窗上显示的元素值 比如说 textarea 第一显示的列表文本 之类的
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 当前脚本的位置（绝对位置）
        /// </summary>
        public int ScriptIndex { get; set; }
        /// <summary>
        /// 内联块在脚本里的位置（绝对位置）
        /// </summary>
        public int InnerScriptIndex { get; set; }
        /// <summary>
        /// 当前脚本的长度
        /// </summary>
        public int ScriptLength { get; set; }
    }
}
