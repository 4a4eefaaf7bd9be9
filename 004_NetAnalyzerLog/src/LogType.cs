namespace NetAnalyzer.Log
{
    /// <summary>
    /// 日志类型
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// 错误日志
        /// </summary>
        ERROR = 0x00,

        /// <summary>
        /// 警告日志
        /// </summary>
        WARN = 0x01,

        /// <summary>
        /// 数据采集日志
        /// </summary>
        DATA = 0x02,

        /// <summary>
        /// 一般信息日志
        /// </summary>
        INFO = 0x03,
    }
}
