using MangoScriptLib.API;

namespace MangoScriptLib
{
    /// <summary>
    /// 输入输出
    /// </summary>
    public delegate void InputEventHandler(object sender, InputEventEventArgs e);

    /// <summary>
    /// 输入事件所需参数
    /// </summary>
    public delegate string InputHandler(string outStr);

    /// <summary>
    /// 日志传递
    /// </summary>
    public delegate void TraceLogEventhandler(object sender, TraceEventArgs e);
    /// <summary>
    /// 日志传递事件所需参数
    /// </summary>
    public delegate void TraceHandler(string msg,TraceLogType traceType,TraceBase trace=null);
    /// <summary>
    /// 代码测试完成之后 可能更改数据集
    /// </summary>
    public delegate void SetDefaultDataHandler(object sender, SetDefaultData e);
    /// <summary>
    /// 跟踪日志类型枚举
    /// </summary>
    public enum TraceLogType
    {
        /// <summary>
        /// 普通信息
        /// </summary>
        Info,
        /// <summary>
        /// 警告信息
        /// </summary>
        Warning,
        /// <summary>
        /// 错误信息
        /// </summary>
        Error,
        /// <summary>
        /// None and UnSafe extend the three documented levels; handlers should not assume only
        /// Info, Warning and Error arrive.
        /// </summary>
        None,
        UnSafe,
     }
}
