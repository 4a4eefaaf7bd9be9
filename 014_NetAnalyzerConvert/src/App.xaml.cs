/*
 * On startup, applies the configured theme and sets up Windows Forms visual styles and text
 * rendering before the base WPF startup runs.
 */
using System;
using System.Windows;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Convert
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            Config.SetTheme();
            // These Windows Forms settings must be made before any Windows Forms control is
            // created, so they come early in startup.
            System.Windows.Forms.Application.EnableVisualStyles();
            // 关闭控件兼容性
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            base.OnStartup(e);
        }
    }
}
