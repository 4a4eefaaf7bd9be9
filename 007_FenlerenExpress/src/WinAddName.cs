/*
 * Dialog that creates a new script file in TagDirPath from one of two built-in templates. On load
 * it proposes the first unused MangoN.fenleren name. OK, or Enter in the name box, runs
 * DoFilePath. DoFilePath adds the missing extension, refuses a name that already exists, and
 * stores CurrFilePath and FileName. It then passes the template, filled with the current time and
 * the bare file name, to CodeFileTools.W.
 */
#pragma warning disable 1591

using System;
using System.Windows.Media;

namespace FenlerenExpress {
    
    
    /// <summary>
    /// WinAddName
    /// </summary>
    public partial class WinAddName : Fluent.RibbonWindow
    {
        public WinAddName() {
            this.InitializeComponent();
            // The chained assignment gives both controls the same brush instance.
            lstModel.Background = txtName.Background
                = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            lstModel.Foreground = txtName.Foreground
                = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
            btnOK.Background = btnCancel.Background
                = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_BackGround);
            btnOK.Foreground = btnCancel.Foreground
                = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround);
            ctrNormal.txtModelName.Text = "MangoScript脚本";
            ctrEnum.txtModelName.Text = "枚举脚本";
        }


        /// <summary>
        /// 保存路径
        /// </summary>
        public string CurrFilePath {
            get; set;
        }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName {
            get; set;
        }

        /// <summary>
        /// 模板名
        /// </summary>
        public string ModelName {
            get; set;
        }


        /// <summary>
        /// 保存路径
        /// </summary>
        public string TagDirPath {
            get; set;
        }

        /// <summary>
        /// Proposes the first unused MangoN.fenleren in TagDirPath, starting at 1. If Mango1 and Mango2
        /// exist, Mango3.fenleren is proposed. Only the file name goes into the box.
        /// </summary>
        public void NewFileName() {
            string newFilepath = "";
            int newIndex = 1;
            // The loop ends only once a free index is found, and each pass checks the disk again.
            while (true) {
                newFilepath = TagDirPath + "\\Mango" + newIndex + ".fenleren";
                if(System.IO.File.Exists(newFilepath)) {
                    newIndex++;
                    continue;
                } else {
                    txtName.Text = System.IO.Path.GetFileName(newFilepath);
                    break;
                }
            }

        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            NewFileName();
        }

        private void btnOK_Click(object sender, System.Windows.RoutedEventArgs e) {
            // The result is assigned directly, so a refused name ends a dialog opened with
            // ShowDialog with false. The Enter key path in TxtName_KeyUp keeps the window open
            // instead.
            this.DialogResult = DoFilePath();
        }

        private bool DoFilePath() {
            // The extension test ignores case: "a" becomes "a.fenleren", while "A.FENLEREN" is kept as
            // typed.
            if(!txtName.Text.ToLower().EndsWith(".fenleren"))
                txtName.Text += ".fenleren";
            // Joins with a backslash: TagDirPath "D" and name "Mango3.fenleren" give
            // "D\Mango3.fenleren".
            CurrFilePath = TagDirPath + "\\" + txtName.Text;
            // An existing file is never overwritten. The message box's answer is ignored and false
            // is returned, so FileName stays unchanged.
            if(System.IO.File.Exists(CurrFilePath)) {
                NetAnalyzer.Unitls.UI.NMessageBox.Show(this, "已经存在“" + txtName.Text + "”文件。", "NetAnalyzer提示",
                NetAnalyzer.Unitls.UI.NMessageButton.OKCancel, null, 200);
                return false;
            }
            this.FileName = txtName.Text;
            // The extension is dropped, so "Mango3.fenleren" fills the template placeholder with
            // "Mango3".
            var tagName = System.IO.Path.GetFileNameWithoutExtension(txtName.Text);

            // Index 0 uses the MangoScript template and index 1 the enum template. Each replaces
            // <DATE> with the local time as yyyy-MM-dd HH:mm:ss. Any other index, including -1
            // when nothing is selected, passes nothing to W yet still returns true.
            switch (lstModel.SelectedIndex) {
                case 0:
                    NetAnalyzer.Unitls.CodeFileTools.W(CurrFilePath,
                        FenlerenExpress.Properties.Resources.MangoScript.Replace("<DATE>", DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss")).Replace("<MangoScript>", tagName));
                    break;
                case 1:
                    NetAnalyzer.Unitls.CodeFileTools.W(CurrFilePath,
                         FenlerenExpress.Properties.Resources.MangoScript_Enum.Replace("<DATE>", DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss")).Replace("<enumName>", tagName));
                    break;
                default:
                    break;
            }

            return true;
        }

        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.DialogResult = false;
        }

        private void TxtName_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            // Only Return acts, and a refused name leaves the window open for another try.
            if(e.Key == System.Windows.Input.Key.Return) {
                if(DoFilePath())
                    this.DialogResult = true;
            }
        }
    }
}

#pragma warning restore 1591
