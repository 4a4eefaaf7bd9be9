using System;
namespace VelviVel
{
    /// <summary>
    /// These pack URIs resolve against images built as resources into the VelviVel assembly, so
    /// each file must be included there.
    /// </summary>
    public class IconUrl
    {
        /// <summary>
        /// 图标
        /// </summary>
        public static Uri Icon = new Uri(@"pack://application:,,,/VelviVel;component/Images/mgslogo2.png", UriKind.Absolute);
        /// <summary>
        /// 关
        /// </summary>
        public static Uri IconDir_Close = new Uri(@"pack://application:,,,/VelviVel;Component/Images/dirClose.png", UriKind.Absolute);
        /// <summary>
        /// 开
        /// </summary>
        public static Uri IconDir_Open = new Uri(@"pack://application:,,,/VelviVel;Component/Images/dirClose.png", UriKind.Absolute);
        /// <summary>
        /// 右边的图标
        /// </summary>
        public static Uri IconRight = new Uri(@"pack://application:,,,/VelviVel;Component/Images/mango2.png", UriKind.Absolute);

    }
}
