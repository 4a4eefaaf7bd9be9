using System;

namespace FenlerenExpress
{
    public class IconUrl
    {
        /// <summary>
        /// Pack URIs point to resources built into the FenlerenExpress assembly. They are resolved only
        /// when an image loads them.
        /// </summary>
        public static Uri Icon = new Uri("pack://application:,,,/FenlerenExpress;component/Images/mgslogo2.png", UriKind.Absolute);
        public static Uri IconDir_Close = new Uri("pack://application:,,,/FenlerenExpress;Component/Images/dirClose.png", UriKind.Absolute);
        public static Uri IconDir_Open = new Uri("pack://application:,,,/FenlerenExpress;Component/Images/dirClose.png", UriKind.Absolute);
        public static Uri IconRight = new Uri("pack://application:,,,/FenlerenExpress;Component/Images/mango2.png", UriKind.Absolute);
    }
}
