using System;
using System.Collections.Generic;

namespace VelviVel
{
    /// <summary>
    /// 文件配置
    /// </summary>
    [Serializable]
    public class TraceConfigModelModel
    {
        /// <summary>
        /// 自动补全
        /// </summary>
        public bool IsAutoComplate { get; set; }
        /// <summary>
        /// 是否显示换行
        /// </summary>
        public bool IsEditShowSpace { get; set; }
        /// <summary>
        /// 是否显示行标记
        /// </summary>
        public bool IsEditShowEnd { get; set; }
        /// <summary>
        /// 代码高亮
        /// </summary>
        public bool IsEditHightRow { get; set; }
        /// <summary>
        /// 是否含有DEBUG信息
        /// </summary>
        public bool IsShowDebugInfo { get; set; }
        /// <summary>
        /// 安全模式
        /// </summary>
        public bool IsMangoScriptSafe { get; set; }
        /// <summary>
        /// 显示的是第几个代码
        /// </summary>
        public int CodeIndex { get; set; }
        /// <summary>
        /// 代码
        /// </summary>
        public byte[] Data { get; set; }
        /// <summary>
        /// 代码 池
        /// </summary>
        public List<byte[]> DataBuffer { get; set; }

       /// <summary>
       /// 缩放大小
       /// </summary>
        public double TraceScale { get; set; }
        
        /// <summary>
        /// 窗口的宽度
        /// </summary>
        public double TraceWindowsWidth { get; set; }
        /// <summary>
        /// 窗口的高度
        /// </summary>
        public double TraceWindowsHeight { get; set; }
        /// <summary>
        /// 是否最大化
        /// </summary>
        public bool IsTraceWindowsMax { get; set; }
        /// <summary>
        /// 布局
        /// </summary>
        public byte[] TraceLayout { get; set; }
        /// <summary>
        /// 是否激活
        /// </summary>
        public bool isActityLog { get; set; }
        /// <summary>
        /// 是否激活
        /// </summary>
        public bool isActityTrace { get; set; }
        /// <summary>
        /// 是否激活
        /// </summary>
        public bool isActityTree { get; set; } = true;
        /// <summary>
        /// 是否激活
        /// </summary>
        public bool isActityData { get; set; } = true;

        /// <summary>
        /// 打开的代码
        /// </summary>
        public List<CodeModel> CodeList { get; set; } = new List<CodeModel>();
    }
    /// <summary>
    /// 代码文件对象 模型类
    /// </summary>
    [Serializable]
    public class CodeModel
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath { get; set; }
        /// <summary>
        /// 是否初始页面
        /// </summary>
        public bool IsFristPage { get; set; }
    }
}
