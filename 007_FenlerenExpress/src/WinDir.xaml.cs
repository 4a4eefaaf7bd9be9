/*
 * Dialog that asks for a folder name and refuses a name that already exists in TagDirName. It
 * leaves creating or moving the folder to whoever opened it.
 */
using System.IO;
using System.Windows;
using NetAnalyzer.Unitls.UI;

namespace FenlerenExpress
{
    /// <summary>
    /// 输入文件夹名（新建或重命名）；调用方创建或移动文件夹
    /// </summary>
    public partial class WinDir : Window
    {
        public WinDir()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 所在的文件夹
        /// </summary>
        public string TagDirName { get; set; }

        /// <summary>
        /// 输入的文件夹名
        /// </summary>
        public string DirName { get; set; }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // 已存在（含未改名、名称为空）时不关闭
            if (Directory.Exists(Path.Combine(TagDirName, txtName.Text)))
            {
                NMessageBox.Show(this, "已经存在“" + txtName.Text + "”文件夹。", "FenlerenExpress", NMessageButton.OK, null, 200);
                return;
            }
            // Setting DialogResult closes the dialog; the caller then reads DirName.
            DirName = txtName.Text;
            DialogResult = true;
        }
    }
}
