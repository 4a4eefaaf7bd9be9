/*
 * Describes a plug-in to the host through IPlugins properties, some of them built anew on each
 * read, and gives it one ribbon button; every click on that button opens a new, non-modal
 * MainWindow.
 */
using System;
using System.Windows.Media.Imaging;
using Fluent;
using NetAnalyzer.API;

namespace MyFirstPlugs
{
    /// <summary>
    /// 插件入口：主程序加载的类，提供一个打开 MainWindow 的功能区按钮（图标为占位图）。
    /// </summary>
    public class PluginHost : ExBase, IPlugins
    {
        public string PluginName { get { return "MyFirstPlugs"; } }
        /// <summary>
        /// Read from this assembly's own version on each access, so there is no separate constant
        /// to keep in step with the build.
        /// </summary>
        public string Version { get { return typeof(PluginHost).Assembly.GetName().Version.ToString(); } }
        public BitmapSource Icon { get { return new BitmapImage(new Uri("pack://application:,,,/MyFirstPlugs;component/Images/plugicon.png")); } }
        public string PluginAuthor { get { return "示例工作室"; } }
        public string PluginUrl { get { return "http://plugins.example"; } }
        public string PluginDescription { get { return "第一个插件示例：显示当前数据包数量和选中数据包的十六进制内容"; } }

        public override Button[] GetPluginsButton()
        {
            return new Button[] { ExTools.CreatRibbonButton("MyFirstPlugs", Icon, (s, e) => new MainWindow().Show()) };
        }
    }
}
