/*
 * Starts the WPF app by applying the Orange theme and enabling Windows Forms visual styles, then
 * creates and shows the main window. If a command-line argument is given, the first one becomes
 * the window's data path.
 */
using NetAnalyzer.Unitls;
using System.Windows;
using System.Windows.Forms;

namespace FenlerenExpress
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : System.Windows.Application
    {
        MainWindow winMain;
        protected override void OnStartup(StartupEventArgs e)
        {
            Config.SetTheme("Orange");
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            base.OnStartup(e);
            winMain = new MainWindow();
            // Only the first argument is read, and any others are ignored. The given UTF-8 byte
            // sequence is decoded and every occurrence of it is removed from that argument.
            if (e.Args.Length > 0)
            {
                //中间件会在参数后面携带一个多余的不可见字符
                winMain.DataPath = e.Args[0].Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 226, 128, 170 }), "");
            }
            winMain.Show();
        }

        
    }
}
