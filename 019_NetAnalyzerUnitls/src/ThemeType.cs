/*
 * Declares the two theme styles, base light and base dark, and lets several other names resolve to
 * one of those two values.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;

using System.Timers;
using System.Management;
using System.Security.Cryptography;
using System.Web;
using Newtonsoft.Json;


using Fluent;
using System.Net.Sockets;

namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// 主题风格。
    /// </summary>
    public enum ThemeType
    {
        /// <summary>
        /// 基础亮色主题。
        /// </summary>
        BaseLight,
        /// <summary>
        /// 基础暗黑主题。
        /// </summary>
        BaseDark,
        // 各程序沿用的旧名称,不写入配置文件
        [System.Xml.Serialization.XmlIgnore] Light = BaseLight,
        /// <summary>
        /// White, LightTheme and Fluent share value 0 with BaseLight, so parsing any of them gives
        /// a value equal to BaseLight.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore] White = BaseLight,
        [System.Xml.Serialization.XmlIgnore] LightTheme = BaseLight,
        [System.Xml.Serialization.XmlIgnore] Fluent = BaseLight,
        /// <summary>
        /// Dark, Black, ThemeDark and 深色 all equal BaseDark (1), so a comparison against BaseDark
        /// also matches them.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore] Dark = BaseDark,
        [System.Xml.Serialization.XmlIgnore] Black = BaseDark,
        [System.Xml.Serialization.XmlIgnore] ThemeDark = BaseDark,
        [System.Xml.Serialization.XmlIgnore] 深色 = BaseDark
    }


}
