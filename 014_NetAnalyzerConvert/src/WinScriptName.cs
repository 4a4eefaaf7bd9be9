using NetAnalyzer.API;
using System;
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Convert
{
    /// <summary>
    /// WinScriptName.xaml 的交互逻辑
    /// </summary>
    public partial class WinScriptName : Window
    {
        /// <summary>
        /// 保存脚本文件的时候 名称
        /// </summary>
        public WinScriptName()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 脚本的保存名称
        /// </summary>
        public string ScriptName { get; set; }
        
        /// <summary>
        /// 保存为脚本文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The text is taken as typed; an empty or whitespace name is not rejected here, so
            // callers must check it.
            this.ScriptName = txtName.Text;
            // Setting DialogResult closes the dialog and makes ShowDialog return true; it only
            // works when shown with ShowDialog.
            this.DialogResult = true;
        }
    }
}
