/*
 * Keeps one process-wide settings object in the static Cfg. The static constructor loads it on
 * first use of the class: from PingConfig.xml in the application's base directory if that file
 * exists, otherwise from ConfigData defaults. SaveConfig writes Cfg back to the same path.
 */
using NetAnalyzer.Unitls;
using System;

namespace NetAnalyzer.Ping
{
    /// <summary>
    /// 配置文件
    /// </summary>
    public class Config
    {
        static Config()
        {
            ReadConfig();
        }
        /// <summary>
        /// 配置信息
        /// </summary>
        public static ConfigData Cfg { get; private set; }

        /// <summary>
        /// 配置文件
        /// </summary>
        public static string CfgFile
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + @"PingConfig.xml"; }
        }
        /// <summary>
        /// 保存文件
        /// </summary>
        public static void SaveConfig()
        {
            Tools.WriteByXML(Cfg, Config.CfgFile);
        }
        /// <summary>
        /// 读取文件
        /// </summary>
        public static void ReadConfig()
        {
            if (System.IO.File.Exists(CfgFile))
            {
                Cfg = Tools.ReadByXML<ConfigData>(CfgFile);
            }
            else
            {
                // With no file, the defaults live only in memory until SaveConfig is called.
                Cfg = new ConfigData();
            }
        }
    }
}
