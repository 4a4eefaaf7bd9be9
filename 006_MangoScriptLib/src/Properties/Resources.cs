/*
 * Three read-only HTML template strings whose $NAME$ markers are meant to be filled in: one full
 * page and two fragments for pasting into it.
 */
namespace MangoScriptLib.Properties
{
    /// <summary>
    /// HtmlDocument 使用的 HTML 模板：主页面（$TIT$ $CNT$ $LST$ $RUN$ $LSTCOUNT$）、
    /// 单个函数（$CMD$ $DSC$ $CNT$ $DET$）、示例代码（$OT$ $OP$）。
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// $TIT$ appears twice, in the title and the heading, so filling it must replace every
        /// occurrence.
        /// </summary>
        internal static string MainContent =>
@"<!DOCTYPE html>
<html><head><meta charset='utf-8'/><title>$TIT$</title>
<style>body{font-family:sans-serif;font-size:13px}.run{border-bottom:1px solid #ccc;padding:6px}pre{background:#f4f4f4;padding:4px}</style>
</head><body>
<h1>$TIT$</h1><div>$CNT$</div>
<div class='list'>$LSTCOUNT$$LST$</div>
<div>$RUN$</div>
</body></html>";

        /// <summary>
        /// The template ends with a newline, so repeated blocks stay on separate lines.
        /// </summary>
        internal static string RunContent =>
@"<div class='run'><h3>$CMD$</h3><div>$DSC$</div>$CNT$$DET$</div>
";

        internal static string IOContent =>
@"<div><strong>$OT$</strong><pre>$OP$</pre></div>
";
    }
}
