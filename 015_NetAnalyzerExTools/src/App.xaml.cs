/*
 * Starts the package installer: with no command-line arguments the process exits at once,
 * otherwise the first argument becomes the WinExInstall window's package file.
 */
using System;
using System.Windows;

namespace NetAnalyzer.ExTools
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private WinExInstall win;

        protected override void OnStartup(StartupEventArgs e)
        {
            if (e.Args.Length == 0)
            {
                Environment.Exit(0);

                return;
            }

            base.OnStartup(e);

            win = new WinExInstall();

            win.PackageFile = e.Args[0];

            win.Show();
        }

    }
}
