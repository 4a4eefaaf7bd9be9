using System;

namespace NetAnalyzer.Convert
{
    /// <summary>
    ///     默认图标
    /// </summary>
    public class IconUrl
    {
        /// <summary>
        /// 字符型图标
        /// </summary>
        public static Uri TextURL = new Uri("pack://application:,,,/Convert;component/Icon/IconText.ico");

        /// <summary>
        /// 十六进制图标
        /// </summary>
        public static Uri HexURL = new Uri("pack://application:,,,/Convert;component/Icon/IconHex.ico");

        /// <summary>
        /// 默认图标
        /// </summary>
        public static Uri Icon = new Uri("pack://application:,,,/Convert;component/Icon/IconHex.ico");
    }
}
