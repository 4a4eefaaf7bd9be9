using MangoScriptLib;
using Xceed.Wpf.AvalonDock.Layout;

namespace FenlerenExpress {
    /// <summary>
    /// traceVer标记
    /// </summary>
    public class LogTag {
        /// <summary>
        /// 分组
        /// </summary>
        public TraceBase Trace {
            get;
            set;
        }

        /// <summary>
        /// 代码容器
        /// </summary>
        public LayoutContent TraceCode {
            get;
            set;
        }


    }
}
