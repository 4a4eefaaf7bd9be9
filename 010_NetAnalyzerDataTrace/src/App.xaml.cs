/*
 * Applies the configured theme, then turns on Windows Forms visual styles and GDI text rendering,
 * all before the base WPF startup runs.
 */
using NetAnalyzer.Unitls;
using System.Windows;

namespace NetAnalyzer.DataTrace
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {

            Config.SetTheme();
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            base.OnStartup(e);

        }



    }
}
