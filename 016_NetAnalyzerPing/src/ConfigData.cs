using System.Collections.Generic;

namespace NetAnalyzer.Ping
{
    /// <summary>
    /// 配置数据
    /// </summary>
    public class ConfigData
    {
        public ConfigData()
        {
            // Plist starts empty rather than null, so callers can enumerate and add to it without
            // a check.
            Plist = new List<string>();
            TimeOut = 1000;
            Size = 64;
            TTL = 225;
            // The value 1 means the "数据分段" toggle is checked; CreatPingOptions turns 1 into
            // DontFragment false.
            DontFragment = 1;
        }
        /// <summary>
        /// ping超时时间
        /// </summary>
        public int TimeOut { get; set; }
        /// <summary>
        /// ping包数据大小
        /// </summary>
        public int Size { get; set; }
        /// <summary>
        /// 生存周期大小
        /// </summary>
        public int TTL { get; set; }
        /// <summary>
        /// 是否启用数据分段
        /// </summary>
        public int DontFragment { get; set; }
        /// <summary>
        /// 保存地址
        /// </summary>
        public List<string> Plist { get; set; }
    }
}
