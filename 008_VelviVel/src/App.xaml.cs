/*
 * Startup creates the main window, passes it the first command-line argument as the script path,
 * then shows it.
 */
using System.Windows;

namespace VelviVel
{
    /// <summary>
    /// 打开主窗口；第一个参数为要打开的脚本文件
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            MainWindow win = new MainWindow();
            // Only the first argument is used; any others are ignored.
            if (e.Args.Length > 0)
            {
                //中间件会在参数后面携带一个多余的不可见字符
                win.DataPath = e.Args[0].Replace("\u202A", "");
            }
            win.Show();
        }
    }
}
