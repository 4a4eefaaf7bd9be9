using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Text;


namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// Settings whose public read-write properties are saved. Call DefaultValue on a new instance
    /// before use, because EncodingStr starts as null.
    /// </summary>
    [Serializable]
    public class ConfigData
    {
        /// <summary>
        /// 　界面编码
        /// </summary>
        public string EncodingStr { get; set; }
        /// <summary>
        /// 搜索过滤类型
        /// </summary>
        public int SearchTypeIndex { get; set; }
        /// <summary>
        /// 语言类型
        /// </summary>
        public string LanguageType { get; set; }
        /// <summary>
        /// 是否为录制模式
        /// </summary>
        public bool isRecoder { get; set; }
      
        

        /// <summary>
        /// 设备选择
        /// </summary>
        public int DeviceIndex { get; set; }
        /// <summary>
        /// 是否为水平布局
        /// </summary>
        public bool isHorizontal { get; set; }
        /// <summary>
        /// 面板数据界面偏移量
        /// </summary>
        public int PanelOffset { get; set; }
        /// <summary>
        /// 容器的偏移量
        /// </summary>
        public int PanelContainerOffset { get; set; }
        /// <summary>
        /// 是否为默认EncodString　为false读取本地设置
        /// </summary>
        public bool UseDefaultConvert { get; set; }
        /// <summary>
        /// 主题ID
        /// </summary>
        public int ThemeId { get; set; }

        /// <summary>
        /// 坐标位置
        /// </summary>
        public int PosX { get; set; }
        public int PosY { get; set; }
        /// <summary>
        /// 窗口大小
        /// </summary>
        public int SizeWidth { get; set; }
        public int SizeHeigth { get; set; }
        /// <summary>
        /// 是否为窗口最大化
        /// </summary>
        public bool IsMax { get; set; }
        /// <summary>
        /// 是否开启debug
        /// </summary>
        public bool IsDebug { get; set; }
        /// <summary>
        /// 是否显示TCP的序列号
        /// </summary>
        public bool IsShowTcpSeq { get; set; }
        /// <summary>
        /// 是否禁用过滤的插件功能
        /// </summary>
        public bool PlugsDisable { get; set; }
        /// <summary>
        /// 是否显示数据包为16进制窗口
        /// </summary>
        public bool IsShowPayloadHost { get; set; }
        /// <summary>
        /// 是否在顶部
        /// </summary>
        public bool IsTopmost { get; set; }
        /// <summary>
        /// 是否显示数据包窗口
        /// </summary>
        public bool IsShowPayloadWindow { get; set; }

        /// <summary>
        /// 是否自动滚动到封包底端
        /// </summary>
        public bool IsAutoScrollingEnd { get; set; }

        /// <summary>
        /// 主题类型
        /// </summary>
        public ThemeType ThemeType { get; set; }

        /// <summary>
        /// 是否显示xy坐标轴
        /// </summary>
        public bool IsShowPostion { get; set; }

        /// <summary>
        /// 更新清单地址（文件或网址），为空时用程序内置的地址
        /// </summary>
        public string UpdateUrl { get; set; }

        /// <summary>
        /// 更新包(zip)下载地址（文件或网址），为空时用程序内置的地址
        /// </summary>
        public string UpdateZipUrl { get; set; }

        /// <summary>
        /// 已登录成功的SSH远程主机
        /// </summary>
        public System.Collections.Generic.List<SSHRemoteData> SSHList { get; set; } = new System.Collections.Generic.List<SSHRemoteData>();

        /// <summary>
        /// 获取编码对象
        /// </summary>
        [XmlIgnore]
        public Encoding EnCode
        {
            // Marked XmlIgnore because it is built from EncodingStr on every read, so only the
            // string is saved.
            get
            {
                // EncodingStr must be set, since a null here throws. Upper-casing lets both
                // "utf-8" and "UTF-8", and the no-BOM names (UTF-8-NOBOM, UTF-8-NBOM, UTF-8_NBOM),
                // take the branch below.
                var enc = EncodingStr.ToUpper();
                if (enc.StartsWith("UTF-8"))
                {
                    // false means no byte-order mark, so written text starts with content rather
                    // than the three BOM bytes that GetEncoding("utf-8") would emit.
                    UTF8Encoding utf8_enc = new UTF8Encoding(false);
                    return utf8_enc;
                }
                // Other names go to the framework lookup, which throws ArgumentException for an
                // unknown name.
                return Encoding.GetEncoding(this.EncodingStr);

            }
        }

        /// <summary>
        /// 初始化默认值
        /// </summary>
        public void DefaultValue()
        {
            // PosX, PosY, SizeWidth, SizeHeigth and IsMax are not set here and keep their current
            // values.
            EncodingStr = "utf-8";
            SearchTypeIndex = 0;
            LanguageType = "Chinese";
            ThemeType = ThemeType.BaseDark;
            isRecoder = true;
            DeviceIndex = -1;
            isHorizontal = true;
            PanelOffset = 650;
            PanelContainerOffset = 200;
            UseDefaultConvert = true;
            ThemeId = 1;

            IsDebug = false;
            IsShowTcpSeq = true;
            PlugsDisable = false;
            IsShowPayloadHost = true;
            IsTopmost = false;
            IsShowPayloadWindow = false;
            IsAutoScrollingEnd = false;
            IsShowPostion = true;

        }
    }
}
