/*
 * Helpers that plug-ins call to build host UI: a bitmap conversion handed on to Tools, and a
 * Fluent ribbon button with the given handler attached.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.API
{
    /// <summary>
    /// 插件常用的UI工具方法
    /// </summary>
    public static class ExTools
    {
        /// <summary>
        /// 将Bitmap转换为BitmapSource
        /// </summary>
        public static BitmapSource BitmapToBitmapSource(System.Drawing.Bitmap bitmap)
        {
            return Tools.BitmapToBitmapSource(bitmap);
        }

        /// <summary>
        /// 创建一个带图标的Fluent按钮，用于插件扩展组面板
        /// </summary>
        public static Fluent.Button CreatRibbonButton(string title, BitmapSource icon, RoutedEventHandler click)
        {
            // Icon and LargeIcon get the same image, whichever size the ribbon shows.
            var btn = new Fluent.Button { Header = title, Icon = icon, LargeIcon = icon };
            btn.Click += click;
            return btn;
        }
    }
}
