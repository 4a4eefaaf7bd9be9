/*
 * Installs or removes a driver by running a batch file from the program's folder, chosen by the
 * first command-line argument. "I" runs install.bat only when npf.sys is missing from the system
 * drivers folder, then writes a marker file. Any other argument runs uninstall.bat only when that
 * marker exists, then deletes it.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace InstallWinpcap
{
    class Program
    {
        static void Main(string[] args)
        {
            string dstPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows) +
                             @"\System32\drivers\npf.sys";
            // This is a file named driver in the program's folder, not a directory; it records
            // that this program launched the installer.
            string dstPath2 = Application.StartupPath + @"\driver";
            //install
            if (args[0] == "I")
            {
                //check if npf.sys is not exists
                if (!File.Exists(dstPath))
                {
                    string s = AppDomain.CurrentDomain.BaseDirectory + "install.bat";
                    ProcessStartInfo info = new ProcessStartInfo();
                    info.FileName = s;
                    info.CreateNoWindow = true;
                    // Process.Start returns without waiting for the batch file, so the marker
                    // below is written while the installer may still be running.
                    Process.Start(info);
                    //生成驱动标志文件
                    File.WriteAllText(dstPath2, "NetAnalyzer驱动已经安装", Encoding.UTF8);
                    

                }
            }

            //uninstall
            else
            {
                // Uninstall checks the marker rather than npf.sys, so it runs only after this
                // program has launched an install.
                if (File.Exists(dstPath2))
                {
                    string s = AppDomain.CurrentDomain.BaseDirectory + "uninstall.bat";
                    ProcessStartInfo info = new ProcessStartInfo();
                    info.FileName = s;
                    info.CreateNoWindow = true;
                    Process.Start(info);

                    File.Delete(dstPath2);
                }
            }
        }
    }
}
