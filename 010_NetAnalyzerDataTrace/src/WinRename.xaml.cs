/*
 * Renames a script file inside Config.MangoScriptDir. The caller sets oldFileName, and OK moves
 * the file to the entered name and stores the result in FileName.
 */
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace NetAnalyzer.DataTrace
{
    /// <summary>
    /// WinRename.xaml 的交互逻辑
    /// </summary>
    public partial class WinRename : Window
    {
        public WinRename()
        {
            InitializeComponent();
        }

        public string oldFileName { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// Puts the original name back into the text box.
        /// </summary>
        private void btnRName_Click(object sender, RoutedEventArgs e)
        {
            this.txtName.Text = this.oldFileName;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string newName = "";
            // Appends .xaml when the name lacks it, for example "script" becomes "script.xaml".
            if (!this.txtName.Text.EndsWith(".xaml"))
            {
                newName = this.txtName.Text + ".xaml";
            }
            else
            {
                newName = this.txtName.Text;
            }

            // FileName is set before the existence check, so it holds the attempted name even when
            // the dialog stays open.
            this.FileName = newName;

            string oldFilePath = System.IO.Path.Combine(Config.MangoScriptDir, this.oldFileName);
            string newFilePath = System.IO.Path.Combine(Config.MangoScriptDir, newName);

            // Any clash with an existing file cancels the move. This includes confirming the
            // unchanged name, since the old file exists.
            if (System.IO.File.Exists(newFilePath))
            {
                NMessageBox.Show(this, newName + " 该文件已经存在,请重新命名！", "重复", NetAnalyzer.Unitls.UI.NMessageButton.OK, NMesageIcon.Question);
                return;
            }

            System.IO.File.Move(oldFilePath, newFilePath);

            this.DialogResult = true;
        }
    }
}
