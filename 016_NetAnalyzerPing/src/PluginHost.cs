/*
 * Exposes the ping tool to the host through IPlugins. It reports a name, the assembly version, an
 * icon, an author, a link and a description from resources, and GetPluginsButton supplies one
 * ribbon button. Each click opens a new MainWindow, so several ping windows can be open at once,
 * all sharing the static Config settings.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Fluent;
using NetAnalyzer.API;
using NetAnalyzer.Ping.Properties;

namespace NetAnalyzer.Ping
{
    public class PluginHost : ExBase,IPlugins
    {
        //插件名称
        public string PluginName
        {
            get { return "NetAnalyzer Ping"; }
        }
        //插件版本
        public string Version
        {
            get 
            {
                var Assembly = System.Reflection.Assembly.GetAssembly(typeof(PluginHost));
                // The version comes from this assembly's metadata on every call; it is not stored.
                return Assembly.GetName().Version.ToString(); 
            }
        }
        //插件图标
        public BitmapSource Icon
        {
            // Each access builds a new BitmapSource from a freshly created resource bitmap.
            get { return ExTools.BitmapToBitmapSource(NetAnalyzer.Ping.Properties.Resources.pingicon); }
        }
        //作者
        public string PluginAuthor
        {
            get
            {
                return "示例工作室";
            }
        }
        //Url
        public string PluginUrl
        {
            get
            {
                return "http://plugins.example";
            }
        }
        //描述
        public string PluginDescription
        {
            get
            {
                return Resources.PingDescp;
            }
        }

        //获取插件按钮（可自定义加载按钮）
        public override Button[] GetPluginsButton()
        {
            // The click handler creates a window each time and does not track earlier ones.
            Button btn = ExTools.CreatRibbonButton("Ping", ExTools.BitmapToBitmapSource(Resources.pingicon), (s, e) =>
            {
                var win = new MainWindow();
                win.Show();
            });
            return new Button[] { btn };
        }
    }
}
