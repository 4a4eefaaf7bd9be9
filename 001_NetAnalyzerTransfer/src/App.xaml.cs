using System;
using System.Text;
using System.Windows;

namespace NetAnalyzer.Transfer
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        MainWindow winMain;

        protected override void OnStartup(StartupEventArgs e)
        {
            NetAnalyzer.Unitls.Config.SetTheme("Emerald");
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            base.OnStartup(e);

            winMain = new MainWindow();
            if (e.Args.Length > 0)
            {
                winMain.PJTPath = e.Args[0].Replace(Encoding.UTF8.GetString(new byte[]{0xE2,0x80,0xAA}), "");
            }
            winMain.Show();
        }


        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            SplashScreen loadPic = new SplashScreen("images/loadimg_transfer.png");
            loadPic.Show(true);
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
