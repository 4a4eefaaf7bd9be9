/*
 * Holds the program's settings as static state. The static constructor fills every path from the
 * startup directory and creates a few working folders. It then loads the settings object from XML,
 * writing defaults first if the file is missing or unreadable, and lets saved update URLs replace
 * the built-in ones. Last, it loads the conversion command list. ReadByXML and WriteByXML are the
 * generic XmlSerializer helpers behind the settings, theme and command files. The theme methods
 * read the XML file that matches the loaded settings and apply it through ThemeManager, so Common
 * must be loaded before any of them runs.
 */
using Fluent;
using NetAnalyzer.Log;
using NetAnalyzer.Unitls.language;
using NetAnalyzer.Unitls.FileModel;
using System;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// All members are static and are filled once by the static constructor on first use of the
    /// class; members with public setters can be replaced later by callers.
    /// </summary>
    public class Config
    {

        public static string IPExpression;

        /// <summary>
        /// 过滤器序列化文件以供导入导出
        /// </summary>
        public static string tmpFilterexchangePath { get; private set; }

        /// <summary>
        /// 应用层协议识别文件路径
        /// </summary>
        public static string AppProtoclXMLPath { get; private set; }

        /// <summary>
        ///作者博客地址
        /// </summary>
        public static string BlogUrl { get; private set; }

        /// <summary>
        /// 项目托管检查更新
        /// </summary>
        public static string HostWeb { get; private set; }

        /// <summary>
        ///项目托管在线帮助
        /// </summary>
        public static string HostWebHelp { get; private set; }

        /// <summary>
        /// 软件捐赠地址
        /// </summary>
        public static string DonateUrl { get; private set; }

        /// <summary>
        /// IP地址本地位置信息库
        /// </summary>
        public static string IPLocationFilePath { get; private set; }

        /// <summary>
        /// 最近打开文件列表
        /// </summary>
        public static string FileListPath { get; private set; }

        /// <summary>
        /// 过滤器导入导出时的文件目录
        /// </summary>
        public static string FilterPath { get; private set; }

        /// <summary>
        /// 数字许可文件路径
        /// </summary>
        public static string LicenseFilePath { get; private set; }

        /// <summary>
        /// 支持打开文件类型
        /// </summary>
        public static string SaveOpenFileFilter { get; private set; }

        /// <summary>
        /// 插件Mods加载目录
        /// </summary>
        public static string ModsPath { get; private set; }

        /// <summary>
        /// iNetAnalyzerMods 屏蔽文件目录
        /// </summary>
        public static string ModsIgnoreFile { get; private set; }

        /// <summary>
        /// Https缓存文件路径
        /// </summary>
        public static string HttpCache { get;  set; }

        /// <summary>
        /// 致谢
        /// </summary>
        public static string ThanksFile { get;  set; }

        /// <summary>
        /// 更新文件目录
        /// </summary>
        public static string UpdatePath { get; private set; }

        /// <summary>
        /// 更新文件下载URL
        /// </summary>
        public static string UpdateUrl { get;  set; }

        /// <summary>
        /// 更新包(zip)下载URL
        /// </summary>
        public static string UpdateZipUrl { get; set; }

        /// <summary>
        /// 程序运行日志路径
        /// </summary>
        public static string VerLog { get; private set; }

        /// <summary>
        /// WinPCAP路径
        /// </summary>
        public static string WinPcapPath { get; private set; }

        /// <summary>
        /// 程序执行目录
        /// </summary>
        public static string ProcessPath { get; set; }

        /// <summary>
        /// 抓包标记文件路径
        /// </summary>
        public static string FristFlagsPath { get; set; }

        /// <summary>
        /// 相应语言配置文件目录
        /// </summary>
        public static string languageDirPath { get; private set; }

        /// <summary>
        /// 语言模式
        /// </summary>
        public static LanguageMode language { get; set; }

        /// <summary>
        /// 配置文件目录
        /// </summary>
        public static string ConfigPath { get; set; }

        /// <summary>
        /// 配置文件实例
        /// </summary>
        public static ConfigData Common { get; set; }

        /// <summary>
        /// 主题配置文件实例
        /// </summary>
        public static Theme Theme { get; set; }

        /// <summary>
        /// 数据类型识别缓存目录
        /// </summary>
        public static string DataRecognition { get; set; }


        /// <summary>
        /// 路由追踪数据存储文件
        /// </summary>
        public static string TraceCache { get; set; }

        /// <summary>
        /// 路由追踪地图文件
        /// </summary>
        public static string TraceMap { get; set; }

        /// <summary>
        /// Folder for script files; it is created at startup if absent.
        /// </summary>
        public static string MangoScriptDir { get;  set; }

        /// <summary>
        /// Despite its name, this holds a file path to a .jpg image, not a directory.
        /// </summary>
        public static string LoadFormDir { get; set; }

        public static string loadFormBackImg { get; set; }

        public static string loadFormFontColor { get; set; }

        /// <summary>
        /// 临时缓存目录
        /// </summary>
        public static string TmpCacheDir { get; set; }

        /// <summary>
        /// 脚本示例目录
        /// </summary>
        public static string ScriptDemoDir { get; set; }

        /// <summary>
        /// 转换命令列表文件及实例
        /// </summary>
        public static string CmdPath { get; set; }

        /// <summary>
        /// Loaded from CmdPath at startup, or empty when that file is absent; SaveCmdLst writes it
        /// back.
        /// </summary>
        public static CmdModel Cmd { get; set; }

        /// <summary>
        /// Order matters: ConfigPath must be set before ReadConfig runs, and ModsPath before
        /// ModsIgnoreFile, because later steps read those values.
        /// </summary>
        static Config()
        {
            IPExpression = @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$";

            Common = new ConfigData();

            // getPath creates the log folder if needed before the log path is composed from it.
            LogWriter.Path = getPath() + @"\" + LogWriter.TimePath;
            WinPcapPath ="NPF_NDISWANIPV4";
            FileListPath = System.Windows.Forms.Application.StartupPath + @"\Config\FileList.xml";
            AppProtoclXMLPath = System.Windows.Forms.Application.StartupPath + @"\Config\AppProtoclSign.xml";
            VerLog = System.Windows.Forms.Application.StartupPath + @"\log\VerLog.txt";
            ProcessPath = System.Windows.Forms.Application.StartupPath;
            ConfigPath = Application.StartupPath + @"\Config\Config.xml";
            LoadFormDir = Application.StartupPath + @"\Config\LoadForm.jpg";
            loadFormBackImg = Application.StartupPath + @"\Config\LoadFormBack.png";
            loadFormFontColor  = Application.StartupPath + @"\Config\LoadFormFontColor.png";
            
            
            BlogUrl = "www.dev-blog.example";
            HostWebHelp = @"https://git.oschina.net/dev_user/iNetAnalyzer/wikis/home";
            HostWeb = @"http://git.oschina.net/dev_user/iNetAnalyzer/releases/";
            SaveOpenFileFilter = @"抓包数据包文件(*.cp)|*.cp";
            // A relative path resolves against the current working directory, which can differ
            // from the startup directory used by every other path.
            tmpFilterexchangePath = @".\Filtertmp.xml";
            Common.UseDefaultConvert = false;

           
            LicenseFilePath = System.Windows.Forms.Application.StartupPath + @"\Config\iSoft.v";
            ThanksFile = System.Windows.Forms.Application.StartupPath + @"\Resources\README.html";

            //本地化文件目录
            languageDirPath=System.Windows.Forms.Application.StartupPath +@"\Config\Languages\";
            
            //本地IP定位库
            IPLocationFilePath = System.Windows.Forms.Application.StartupPath+@"\Resources\IP-17monipdb.dat";

            FristFlagsPath = System.Windows.Forms.Application.StartupPath + @"\Config\FristFlag";
            ModsPath = System.Windows.Forms.Application.StartupPath + @"\Mods\";
            // ModsPath already ends with a backslash, so the file name is appended directly.
            ModsIgnoreFile = ModsPath + @"ModsIgnoreFile.xml";
            UpdatePath =System.Windows.Forms.Application.StartupPath+@"\NetAnalyzer.Update.exe";
            UpdateUrl = "http://git.oschina.net/dev_user/iNetAnalyzer/releases/";
            UpdateZipUrl = "http://update.example/files/NetAnalyzer.zip";
            HttpCache = System.Windows.Forms.Application.StartupPath+@"\ModsCache";
            FilterPath = System.Windows.Forms.Application.StartupPath + @"\MangoScripts\";
            DataRecognition = System.Windows.Forms.Application.StartupPath+@"\DataRecogCache";
            TraceCache = System.Windows.Forms.Application.StartupPath+@"\Trace";
            TraceMap = System.Windows.Forms.Application.StartupPath+@"\Trace\World_Map.svg";
            MangoScriptDir = Application.StartupPath + @"\MangoScripts\";
            ScriptDemoDir = Application.StartupPath + @"\ScriptDemo\";
            TmpCacheDir = Application.StartupPath + @"\Temp\";
            CmdPath = Application.StartupPath + @"\Config\CmdList.xml";
            // Only these directories are created at startup. The other directories set above are
            // not created here.
            if (!Directory.Exists(MangoScriptDir))
            {
                // Directory.CreateDirectory does nothing when the folder already exists, so the
                // next two calls are safe on repeated starts.
                Directory.CreateDirectory(MangoScriptDir);
            }
            Directory.CreateDirectory(TmpCacheDir);
            Directory.CreateDirectory(ModsPath);
           DonateUrl = "http://git.oschina.net/dev_user/iNetAnalyzer/releases/";
            // Any failure here runs a catch in ReadConfig. If the retry in that catch also
            // fails, the exception leaves the static constructor, and every later use of Config
            // throws TypeInitializationException.
            ReadConfig();
            // An empty or missing value in the saved settings keeps the built-in URL; only a
            // non-empty saved value replaces it.
            if (!string.IsNullOrEmpty(Common.UpdateUrl)) UpdateUrl = Common.UpdateUrl;
            if (!string.IsNullOrEmpty(Common.UpdateZipUrl)) UpdateZipUrl = Common.UpdateZipUrl;
            // A missing command file gives an empty model, but a file that exists and cannot be
            // parsed throws out of the static constructor.
            Cmd = File.Exists(CmdPath) ? ReadByXML<CmdModel>(CmdPath) : new CmdModel();
        }

        /// <summary>
        /// 保存转换命令列表
        /// </summary>
        public static void SaveCmdLst()
        {
            // Overwrites the whole command file with the current Cmd; the Config folder must
            // exist, because FileMode.Create does not create directories.
            WriteByXML<CmdModel>(Cmd, CmdPath);
        }

        /// <summary>
        /// 获取日志目录,不存在则创建
        /// </summary>
        /// <returns></returns>
        static string getPath()
        {
           // Same folder that the static constructor uses for the log path.
           string path = Application.StartupPath + @"\log";
            if (!System.IO.Directory.Exists(path)) System.IO.Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// 初始化配置文件
        /// </summary>
        public static void CreatConfigFile()
        {
           
            // Writes a fresh default settings file, replacing any existing one entirely.
            ConfigData config = new ConfigData();
            config.DefaultValue();
            WriteByXML<ConfigData>(config,ConfigPath);
        }



        //加载配置
        public static void ReadConfig()
        {
            try
            {
                // A missing file is first written with defaults, so the read below always has a
                // file to open.
                if (!File.Exists(ConfigPath))
                {
                    CreatConfigFile();
                }
                Common = ReadByXML<ConfigData>(ConfigPath);
            }
            catch (Exception)
            {
                //读取错误则新建新的配置文件
                CreatConfigFile();
                // Any read error replaces the user's file with defaults, so settings saved in a
                // corrupt file are lost.
                Common = ReadByXML<ConfigData>(ConfigPath);
            }
            // A theme that cannot be read leaves Theme null and the config as it was read;
            // SetTheme reads the theme again and throws there.
            try
            {
                ReadTheme();
            }
            catch (Exception)
            {
            }
        }

        //保存配置
        public static void ConfigAll()
        {
            // Writes the in-memory settings back, replacing the file on disk.
            WriteByXML<ConfigData>(Common, ConfigPath);
        }

        /// <summary>
        /// 读取主题
        /// </summary>
        public static void ReadTheme()
        {
            // The file name is the base member name, BaseLight or BaseDark: the other names of a
            // value are aliases, and ToString could return any of them. Common must already be loaded.
            string path = Application.StartupPath+ @"\Config\"+(Common.ThemeType == ThemeType.BaseDark ? nameof(ThemeType.BaseDark) : nameof(ThemeType.BaseLight))+".xml";
            // ReadByXML throws if the theme file is missing or malformed; callers such as
            // ReadConfig catch this, but SetTheme does not.
            Theme = ReadByXML<Theme>(path);
          
          

        }

        /// <summary>
        /// 设置系统主题
        /// </summary>
        public static void SetTheme()
        {
            // Reloads the theme so a change to Common.ThemeType takes effect before it is applied.
            ReadTheme();

            // Only the base theme changes; DetectAppStyle().Item2 keeps the accent currently in
            // use. This needs a running WPF application, because
            // System.Windows.Application.Current is read here.
            AppTheme apptheme = ThemeManager.GetAppTheme(Theme.ThemeName);
            ThemeManager.ChangeAppStyle(System.Windows.Application.Current,ThemeManager.DetectAppStyle().Item2, apptheme);
        }

        /// <summary>
        /// 设置系统主题及强调色
        /// </summary>
        public static void SetTheme(string accent)
        {
            ReadTheme();
            // Applies the named accent together with the base theme read from the theme file.
            ThemeManager.ChangeAppStyle(System.Windows.Application.Current, ThemeManager.GetAccent(accent), ThemeManager.GetAppTheme(Theme.ThemeName));
        }

        /// <summary>
        /// 通过XML序列化CS文件
        /// </summary>
        /// <typeparam name="T">实体类</typeparam>
        /// <param name="p">实体实例</param>
        /// <param name="path">文件地址</param>
        public static void WriteByXML<T>(T p, string path)
        {
            Stream fs = null;
            try
            {
                // The serializer is built for the static type T, not the runtime type of p.
                XmlSerializer xmlser = new XmlSerializer(typeof(T));
                // FileMode.Create truncates an existing file before writing, so a failure during
                // Serialize leaves a partial or empty file; FileShare.Read still allows readers
                // while writing.
                fs = new FileStream(@path, FileMode.Create, FileAccess.Write, FileShare.Read);
                xmlser.Serialize(fs, p);

                // Closing again in finally is harmless; Close on an already closed stream does
                // nothing.
                fs.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The stream stays null only if the serializer or FileStream constructor failed,
                // so there is nothing to close.
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// 通过反序列化读取XML文件
        /// </summary>
        /// <typeparam name="T">返回值实体类类型</typeparam>
        /// <param name="path">文件地址</param>
        /// <returns>实体实例</returns>
        public static T ReadByXML<T>(string path)
        {
            Stream fs = null;
            try
            {
                XmlSerializer xmldes = new XmlSerializer(typeof(T));
                // FileMode.Open throws FileNotFoundException for a missing file; callers depend on
                // this to fall back to defaults.
                fs = new FileStream(@path, FileMode.Open, FileAccess.Read, FileShare.Read);

                XmlTextReader xmldom = new XmlTextReader(fs);
                // Prohibiting DTDs and clearing the resolver stops the reader from processing
                // document type declarations or fetching external resources.
                xmldom.DtdProcessing = DtdProcessing.Prohibit;
                xmldom.XmlResolver = null;
               // With normalization off, the reader does not normalize attribute values or check
               // character ranges, so text reaches the serializer as written.
               xmldom.Normalization=false;

                // Malformed XML or a root element that does not match T throws
                // InvalidOperationException, which reaches the caller.
                T result = (T)xmldes.Deserialize(xmldom);
                fs.Close();
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fs != null)
                {
                    // Runs on both success and failure, so the file handle is released even when
                    // deserialization throws.
                    fs.Close();
                }
            }
        }


    }
}
