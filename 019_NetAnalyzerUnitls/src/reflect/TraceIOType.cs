using System;
using System.IO.Ports;

namespace NetAnalyzer.Unitls.reflect
{
/// <summary>
/// 控件属性标注
/// </summary>
[Flags]
public enum TraceIOType
{
    /// <summary>
    /// 字节数组
    /// </summary>
    Bytes,
    /// <summary>
    /// 字符串
    /// </summary>
    Str,
    /// <summary>
    /// 数值
    /// </summary>
    Num
}

}
