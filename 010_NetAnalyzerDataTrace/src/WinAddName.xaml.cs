/*
 * Dialog for naming a new script in Config.MangoScriptDir. On load it proposes the first unused
 * testN.xaml, and on OK it creates the file from the TestCode resource. Callers read FileName and
 * CurrFilePath after a true DialogResult; if the name already exists, a message is shown and the
 * dialog stays open.
 */
using Fluent;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NetAnalyzer.DataTrace
{
    /// <summary>
    /// WinAddName.xaml 的交互逻辑
    /// </summary>
    public partial class WinAddName : RibbonWindow
    {
        public WinAddName()
        {
            InitializeComponent();
            this.lstModel.Background = this.txtName.Background = new SolidColorBrush(Config.Theme.General_Background);
            this.lstModel.Foreground = this.txtName.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);

            this.btnOK.Background = this.btnCancel.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            this.btnOK.Foreground = this.btnCancel.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
        }

        public string CurrFilePath { get; set; }

        public string FileName { get; set; }


        /// <summary>
        /// Counts up from 1 until test{i}.xaml is not found. For example, with test1 and test2
        /// present it proposes test3.xaml. Only the file name, without the directory, goes into the
        /// text box.
        /// </summary>
        public void NewFileName()
        {
            string filePath = "";
            int i = 1;
            while (true)
            {
                filePath = Config.MangoScriptDir + @"/test" + i + ".xaml";

                if (!System.IO.File.Exists(filePath))
                {
                    this.txtName.Text = System.IO.Path.GetFileName(filePath);
                    break;
                }
                i++;
            }
        }



        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            NewFileName();
        }



        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The extension check ignores case, so "Name.XAML" is kept as is while "Name" becomes
            // "Name.xaml".
            if (!this.txtName.Text.ToLower().EndsWith(".xaml"))
            {
                this.txtName.Text = this.txtName.Text + ".xaml";
            }

            // CurrFilePath is set even when the name is rejected below, so it only holds the
            // created file after DialogResult is true.
            CurrFilePath = Config.MangoScriptDir + @"/" + this.txtName.Text;
            if (System.IO.File.Exists(CurrFilePath))
            {
                NMessageBox.Show(this, "脚本 " + this.txtName.Text + " 已经存在，请换一个名称！", "提示", NMessageButton.OK, null);
                return;
            }
            else
            {
                FileName = this.txtName.Text;
                // The template is written before the dialog closes, so the new script already
                // exists on disk when the caller resumes.
                CodeFileTools.W(CurrFilePath, Properties.Resources.TestCode);
            }
            this.DialogResult = true;
        }


        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }






    }
}
