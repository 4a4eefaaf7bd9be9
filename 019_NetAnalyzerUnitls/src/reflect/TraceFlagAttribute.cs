using System;

namespace NetAnalyzer.Unitls.reflect {

    /// <summary>
    /// 主程序使用的标注类||方法：追踪标记
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class TraceFlagAttribute : Attribute {

        /// <summary>
        /// 描述
        /// </summary>
        public String Description { get; set; }

        /// <summary>
        /// 输入类型
        /// </summary>
        public TraceIOType Input { get; set; }

        /// <summary>
        /// 输出类型
        /// </summary>
        public TraceIOType Output { get; set; }


        /// <summary>
        /// 参数列表
        /// </summary>
        public string[] ParamList { get; set; }

        /// <summary>
        /// 默认参数值
        /// </summary>
        public string DefaultVale { get; set; }

        /// <summary>
        /// 示例代码
        /// </summary>
        public string ExpCode { get; set; }

    }
}
