/*
 * Starts the WPF application. It applies the theme, may start log recording, shows the splash
 * image and hooks process-wide unhandled exceptions before building the main window. The first
 * command-line argument, if any, is handed to that window as a file path. Startup failures,
 * unhandled exceptions and most dispatcher exceptions all go to ErrorReporting, which logs the
 * message, shows a bug-report dialog and ends the process in its finally block.
 */
using System;
using System.Windows;

using WINDOWS = System.Windows;
using DRAWING = System.Drawing;
using WINDOWSEVENTS = System.Windows.Forms;
using NetAnalyzer.Components;
using NetAnalyzer.Log;
using NetAnalyzer.Ver;
using NetAnalyzer.Unitls;

namespace NetAnalyzer
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Created in OnStartup and shown there; it is the only window this class opens itself.
        /// </summary>
        private FrmMain mainWindow;

        protected override void OnStartup(StartupEventArgs e)
        {
            Config.SetTheme();  //构建主题
            //日志记录（路径由Config设置；日志文件名来自混淆字符串表，未解出时路径只是日志目录，不启动）
            if (!System.IO.Directory.Exists(LogWriter.Path)) LogWriter.StartRecoder();

            SplashScreen splashScreen = new SplashScreen("Images/NetAnalyzer.png");
            // Passing true lets the splash image close itself once the application has finished
            // loading, so no explicit Close call is needed.
            splashScreen.Show(true);

            //绑定应用程序异常提交
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            // Anything thrown while building or showing the main window is reported, and the
            // process then exits.
            try
            {
                // Enabled before any window is built so that hosted WinForms controls, such as the
                // search box in WinFind, use visual styles.
                WINDOWSEVENTS::Application.EnableVisualStyles();
                WINDOWSEVENTS::Application.SetCompatibleTextRenderingDefault(false);
                base.OnStartup(e);
                //创建主窗口
                mainWindow = new FrmMain();
                //获取启动文件
                if (e.Args.Length > 0) 
                {
                    // Only the first argument is used and any others are ignored; the path is set
                    // before Show is called.
                    mainWindow.filePath = e.Args[0];
                }
                mainWindow.Show();
            }
            catch (Exception ex)
            {
                ErrorReporting(ex);
                Environment.Exit(0);
        }
        }

        /// <summary>
        /// Dispatcher级别异常捕获
        /// </summary>
        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            //部分驱动错误会导致剪切板操作过于频繁异常，此处不处理
            System.Runtime.InteropServices.COMException ex = e.Exception as System.Runtime.InteropServices.COMException;
            // Only this one COM error code is marked handled so the application keeps running; any
            // other dispatcher exception goes to ErrorReporting and the process ends.
            if (ex != null && ex.ErrorCode == -2147221040)
            {
                e.Handled = true;
            }
            else
            {
                ErrorReporting(e.Exception);
            }
        }
        /// <summary>
        /// 应用程序异常捕获
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception; then the cast gives null, ex.Message
            // throws inside ErrorReporting's try, no dialog is shown, and the finally block still
            // exits.
            ErrorReporting(e.ExceptionObject as Exception);
        }
        /// <summary>
        /// 错误上报
        /// </summary>
        private void ErrorReporting(Exception ex)
        {
            // A failure while logging or showing the dialog is swallowed so that the finally block
            // always ends the process with code 0.
            try
            {
                //写日志
                LogWriter.W(LogType.ERROR, ex.Message);

                WinSendBug bugFrm = new WinSendBug(NetAnalyzerVersion.getVersionAndName, ex, "NetAnalyzerException");
                // ShowDialog blocks until the user closes the bug-report dialog; only then does
                // the process exit.
                bugFrm.ShowDialog();
            }
            catch (Exception)
            {
            }
            finally
            {
                Environment.Exit(0);
            }
        }
    }
}
