using System;

namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// 用户脚本解析遇到输入时回调
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void MangoScriptImputHandler(object sender, MangoScriptLib.InputEventEventArgs e);

    /// <summary>
    /// 用户脚本解析执行过程中需要输岀信息回调
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void MangoScriptRunInfoHandler(object sender, MangoScriptLib.TraceEventArgs e);

    /// <summary>
    /// Uses plain EventArgs, so handlers receive no extra data from the event.
    /// </summary>
    public delegate void HexEditor3Handler(object s, EventArgs e);

    /// <summary>
    /// 数据格式化处理
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public delegate string[] FormatToolsHandler(byte[] data);
}
