namespace FenlerenExpress
{
    /// <summary>
    /// 本程序的配置：019 的 Config 加上界面配置（保存在 TraceCache）
    /// </summary>
    public class Config : NetAnalyzer.Unitls.Config
    {
        public static TraceConfigModelModel ConfigModel { get; set; }

        /// <summary>
        /// 配置加载失败（已删除并重启）时为 true，关闭时不再保存
        /// </summary>
        public static bool IsLoadError { get; set; }
    }
}
