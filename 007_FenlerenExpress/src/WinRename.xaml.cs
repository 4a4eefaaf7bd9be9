/*
 * Dialog that renames a script file within its current folder and performs the move itself, then
 * reports the new name in FileName.
 */
using System.IO;
using System.Windows;
using NetAnalyzer.Unitls.UI;

namespace FenlerenExpress
{
    /// <summary>
    /// 重命名脚本文件（同一文件夹内），FileName 为新文件名
    /// </summary>
    public partial class WinRename : Window
    {
        public WinRename()
        {
            InitializeComponent();
        }

        public string oldFilePath { get; set; }
        public string FileName { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The box starts with the current file name, extension included.
            txtName.Text = Path.GetFileName(oldFilePath);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The .fenleren extension is added unless the name already ends with it, compared
            // case-insensitively: "abc" becomes "abc.fenleren", while "A.FENLEREN" is kept as
            // typed.
            string newName = txtName.Text.ToLower().EndsWith(".fenleren") ? txtName.Text : txtName.Text + ".fenleren";
            string newFilePath = Path.Combine(Path.GetDirectoryName(oldFilePath), newName);
            // 已存在（含未改名）时不移动
            if (File.Exists(newFilePath))
            {
                NMessageBox.Show(this, newName + " 该文件已经存在,请重新命名！", "重复", NMessageButton.OK, NMesageIcon.Question);
                return;
            }
            // FileName and DialogResult are set only after the move returns.
            File.Move(oldFilePath, newFilePath);
            FileName = newName;
            DialogResult = true;
        }
    }
}
