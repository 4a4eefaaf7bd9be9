/*
 * Presents the conversion plugin to the host through IPlugins metadata and supplies one ribbon
 * button that opens the conversion window. Name, author, link and description are fixed strings.
 * The version is read from this assembly's metadata, and the icon is converted from an embedded
 * bitmap resource on every read. Each button click creates and shows a new non-modal MainWindow,
 * so several windows can be open at once.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using NetAnalyzer.API;
using NetAnalyzer.Unitls;
using System.Windows.Threading;
using Fluent;
using NetAnalyzer;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Controls.Primitives;

namespace NetAnalyzer.Convert
{
    /// <summary>
    ///     主插件窗口管理类
    /// </summary>
    public class HostLoadManager : ExBase, IPlugins
    {
        /// <summary>
        ///     插件名称
        /// </summary>
        public string PluginName
        {
            get
            {
                return ("文件格式转换");
            }
        }

        /// <summary>
        ///     插件版本
        /// </summary>
        public string Version
        {
            get
            {
                // Taken from the assembly that contains this class, so it follows the build's
                // version attribute rather than a literal.
                return System.Reflection.Assembly.GetAssembly(typeof(HostLoadManager)).GetName().Version.ToString();
            }
        }

        /// <summary>
        ///     插件图标
        /// </summary>
        public BitmapSource Icon
        {
            get
            {
                return ExTools.BitmapToBitmapSource(Convert.Properties.Resources.logo);
                
            }
        }

        /// <summary>
        ///     插件作者
        /// </summary>
        public string PluginAuthor
        {
            get
            {
                return ("Example Labs");
            }
        }

        /// <summary>
        ///     插件
        /// </summary>
        public string PluginUrl
        {
            get
            {
                return ("https://plugins.example");
            }
        }

        /// <summary>
        ///     插件描述
        /// </summary>
        public string PluginDescription
        {
            get
            {
                return ("本插件可以将配置文件互相转换");
            }
        }

        
        public override Button[] GetPluginsButton()
        {
            // The logo resource is converted again here for the button image instead of reusing
            // the Icon property.
            Button b =ExTools.CreatRibbonButton("文件格式转换", ExTools.BitmapToBitmapSource(Convert.Properties.Resources.logo), delegate(object s, RoutedEventArgs e)
            {

                    MainWindow mainWindow = new MainWindow();
                    mainWindow.Show();
                
            });

            // The host receives a one-element array, so this plugin adds exactly one ribbon
            // button.
            return new Button[] { b };
        }
        
    }
}
