/*
 * Pairs a trace object with the layout content showing its code.
 */
using MangoScriptLib;
using Xceed.Wpf.AvalonDock.Layout;

namespace NetAnalyzer.DataTrace
{
    public class LogTag
    {
        public TraceBase Trace { get; set; }
        public LayoutContent TraceCode { get; set; }
    }
}
