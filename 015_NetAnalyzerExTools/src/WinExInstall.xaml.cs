/*
 * Shows a package's details and installs it. App sets PackageFile before Show, and the Loaded
 * handler reads the package header into a text summary, exiting the process if it cannot be read.
 * Import extracts the package into the configured mods directory and closes on success; on any
 * failure the message is shown and the window stays open.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NetAnalyzer.ExTools
{
    /// <summary>
    /// WinExInstall.xaml 的交互逻辑
    /// </summary>
    public partial class WinExInstall : Window
    {
        /// <summary>
        /// Path of the package file. It is empty until the caller sets it and must be set before
        /// the window loads.
        /// </summary>
        public String PackageFile;

        public WinExInstall()
        {
            PackageFile = "";

            InitializeComponent();            
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                NetAnalyzer.Models.PackageModel model = PackageTools.GetPackageInfo(PackageFile);

                StringBuilder sb = new StringBuilder();
                sb.AppendLine("扩展插件名称： " + model.PackageName);
                sb.AppendLine();
                sb.AppendLine("扩展插件创建时间： " + model.CreateTime.ToString("yyyy年MM月dd日 HH:mm"));
                sb.AppendLine();
                sb.AppendLine("扩展插件描述： " + model.Content);
                sb.AppendLine();
                sb.AppendLine("扩展插件MD5加密字符串：" + model.Key);

                txtContent.Text = sb.ToString();
            }
            catch (Exception)
            {
                MessageBox.Show("扩展插件简介获取失败，可能扩展插件已经被损坏");
                
                // Exits the process rather than closing the window, so no partly filled window
                // remains.
                Environment.Exit(0);
                    
            }
        }

        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Path checks inside ExtractPacketageFile throw InvalidDataException, and its message
        /// reaches the user through the catch below.
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //解压
                PackageTools.ExtractPacketageFile(PackageFile, NetAnalyzer.Unitls.Config.ModsPath);

                MessageBox.Show("导入扩展成功");

                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("导入扩展失败,失败原因:" + ex.Message);
            }
        }
    }
}
