/*
 * Builds extension packages from a folder the user picks. Scan fills in the path, a default name
 * and description, and a tree of the folder's contents. OK validates the form, asks for an output
 * file and passes the path, name, password and description to PackageTools.BuildPackageFile. Clear
 * resets every field and the tree, and runs before each scan and after a failed one, so the form
 * never shows a half-read folder.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Fluent;

using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;

using SFolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using SDialogResult = System.Windows.Forms.DialogResult;
using SSaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace NetAnalyzer.ExTools
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        public MainWindow()
        {
            InitializeComponent();

            // Theme colours come from Config.Theme: the inputs and the tree share the general
            // colours, and the buttons use the header colours.
            this.txtPath.Background = this.txtName.Background = this.txtDesp.Background = this.txtPwd.Background = this.txtRePwd.Background = this.treView.Background = new System.Windows.Media.SolidColorBrush(Config.Theme.General_Background);
 
            this.txtPath.Foreground = this.txtName.Foreground = this.txtDesp.Foreground = this.txtPwd.Foreground = this.txtRePwd.Foreground = this.treView.Foreground = new System.Windows.Media.SolidColorBrush(Config.Theme.General_Foreground);

            this.btnOK.Background = this.btnScan.Background = this.btnCancel.Background = new System.Windows.Media.SolidColorBrush(Config.Theme.Header_BackGround);

            this.btnOK.Foreground = this.btnScan.Foreground = this.btnCancel.Foreground = new System.Windows.Media.SolidColorBrush(Config.Theme.Header_ForeGround);
        }

        private void Clear()
        {
            this.txtPath.Text = "";

            this.txtName.Text = "";

            this.txtDesp.Text = "";

            this.txtPwd.Password = "";

            this.txtRePwd.Password = "";

            this.treView.Items.Clear();
        }

        private void btnScan_Click(object sender, RoutedEventArgs e)
        {
            // Clearing first means a cancelled dialog leaves an empty form.
            Clear();

            SFolderBrowserDialog fd = new SFolderBrowserDialog();

            fd.ShowNewFolderButton = false;

            if (fd.ShowDialog() == SDialogResult.OK)
            {
                DirectoryInfo rootDir = new DirectoryInfo(fd.SelectedPath);

                this.txtPath.Text = fd.SelectedPath;

                this.txtName.Text = rootDir.Name;

                this.txtDesp.Text = rootDir.Name + "相关说明：";

                try
                {
                    // An UnauthorizedAccessException anywhere in the recursive walk aborts the
                    // whole tree, and other exceptions are not caught here.
                    this.treView.Items.Add(CreateTreeViewItem(fd.SelectedPath));
                }
                catch (UnauthorizedAccessException)
                {
                    Clear();

                    NTips.Show(this, "无法读取所选目录中的部分文件夹，请重新选择");
                }
            }
        }

        /// <summary>
        /// Recursively builds an expanded node for a directory, adding subfolders first and then
        /// file names as plain string items. The header is the text after the last backslash, so
        /// "C:\Data\Ext" gives "Ext", while a drive root such as "C:\" gives an empty header.
        /// </summary>
        private TreeViewItem CreateTreeViewItem(string dir)
        {
            TreeViewItem item = new TreeViewItem();

            item.IsExpanded = true;

            item.Header = dir.Substring(dir.LastIndexOf('\\') + 1);

            foreach (var childDir in Directory.GetDirectories(dir))
            {
                item.Items.Add(CreateTreeViewItem(childDir));
            }

            foreach (var file in Directory.GetFiles(dir))
            {
                item.Items.Add(Path.GetFileName(file));
            }

            return item;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!ValidateOK()) return;

            SSaveFileDialog sd = new SSaveFileDialog();

            sd.Filter = "Package Files(*.pim)|*.pim|All Files(*.*)|*.*";

            // The suggested file name is the extension name, and the filter defaults to .pim.
            sd.FileName = this.txtName.Text;

            if (sd.ShowDialog() == SDialogResult.OK)
            {
                // Exceptions from building are not caught here, so the success message appears
                // only if BuildPackageFile returns.
                PackageTools.BuildPackageFile(this.txtPath.Text, sd.FileName, this.txtName.Text, this.txtPwd.Password, this.txtDesp.Text);

                NMessageBox.Show(this, "已经成功生成文件", "生成扩展提示", NMessageButton.OK);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            NDialogResult result = NMessageBox.Show(this, "确定要退出本程序吗？", "生成扩展提示");

            // The window closes only when the user confirms with OK.
            if (result == NDialogResult.OK)
                this.Close();
        }

        private bool ValidateOK()
        {
            if (string.IsNullOrEmpty(this.txtPath.Text))
            {
                NTips.Show(this, "请选择需要打包的文件目录");

                return false;
            }

            if (string.IsNullOrEmpty(this.txtName.Text))
            {
                NTips.Show(this, "请填写扩展名称");

                return false;
            }

            // Two empty password boxes count as matching, so a package can be built with no
            // password.
            if (this.txtPwd.Password != this.txtRePwd.Password)
            {
                NTips.Show(this, "两次密码输入的不一致，请重新输入");

                return false;
            }

            return true;
        }
    }
}
