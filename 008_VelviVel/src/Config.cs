namespace VelviVel
{
    /// <summary>
    /// 本程序的配置：019 的 Config 加上编辑器配置（保存在 ConfigPath）
    /// </summary>
    public class Config : NetAnalyzer.Unitls.Config
    {
        public static TraceConfigModelModel ConfigModel { get; set; }

        /// <summary>
        /// 编辑器配置文件（019 的 ConfigPath 是主程序的配置）
        /// </summary>
        public new static string ConfigPath { get; } = System.Windows.Forms.Application.StartupPath + @"\Config\VelviVel.xml";
    }
}
