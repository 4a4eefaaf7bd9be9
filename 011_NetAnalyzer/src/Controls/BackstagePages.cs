/*
 * Three backstage pages built in code: help links, a license-file check and a donate link. The
 * help and donate pages share Link, which wraps a hyperlink in a TextBlock and passes the captured
 * URL to Process.Start on click.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Controls
{
    /// <summary>
    /// 后台菜单“帮助”页：在线帮助和项目主页的链接
    /// </summary>
    public class CtrHelpPage : UserControl
    {
        public CtrHelpPage()
        {
            var panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(Link("在线帮助", Config.HostWebHelp));
            panel.Children.Add(Link("项目主页", Config.HostWeb));
            Content = panel;
        }

        /// <summary>
        /// Internal and static so CtrPay can reuse it; each call's lambda captures its own url, so
        /// every link starts its own address.
        /// </summary>
        internal static TextBlock Link(string text, string url)
        {
            var link = new Hyperlink(new Run(text));
            link.Click += (s, e) => Process.Start(url);
            return new TextBlock(link) { Margin = new Thickness(0, 4, 0, 4) };
        }
    }

    /// <summary>
    /// 后台菜单“许可”页：只显示许可文件（Config.LicenseFilePath）是否存在
    /// </summary>
    public class CtrLicensePage : UserControl
    {
        public CtrLicensePage()
        {
            // File.Exists runs once, in the constructor, so the text shows the file as it was when
            // the page was built, even if it later appears or disappears.
            Content = new TextBlock
            {
                Margin = new Thickness(10),
                TextWrapping = TextWrapping.Wrap,
                Text = (File.Exists(Config.LicenseFilePath) ? "已找到许可文件：" : "未找到许可文件：") + Config.LicenseFilePath
            };
        }
    }

    /// <summary>
    /// 后台菜单“捐助”页：捐助地址的链接
    /// </summary>
    public class CtrPay : UserControl
    {
        public CtrPay()
        {
            var panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(new TextBlock { Text = "如果NetAnalyzer对您有帮助，欢迎捐助。", TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(CtrHelpPage.Link("捐助地址", Config.DonateUrl));
            Content = panel;
        }
    }
}
