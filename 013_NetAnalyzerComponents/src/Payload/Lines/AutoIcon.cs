/*
 * Static icons for the expression line. Each getter builds a new BitmapImage from a pack URI into
 * this assembly's Images folder on every read, so two reads return different objects.
 */
using System;
using System.Windows.Media.Imaging;

namespace NetAnalyzer.Components.Payload.Lines
{
    /// <summary>
    /// 统一定义Icon图标
    /// </summary>
    public class AutoIcon
    {
        public static BitmapImage Keyword
        {
            get { return new BitmapImage(new Uri("pack://application:,,,/NetAnalyzer.Components;Component/Images/dataWind.png", System.UriKind.Absolute)); }
        }
        public static BitmapImage Function
        {
            get { return new BitmapImage(new Uri("pack://application:,,,/NetAnalyzer.Components;Component/Images/funct.png", System.UriKind.Absolute)); }
        }
        public static BitmapImage W
        {
            get { return new BitmapImage(new Uri("pack://application:,,,/NetAnalyzer.Components;Component/Images/icon_w.png", System.UriKind.Absolute)); }
        }
    }
}
