/*
 * Modal script-entry window themed from Config.Theme. OK or Ctrl+Enter passes the typed text
 * through MangoScriptLib.FormatTools.UnGetString, writes the result back into txtRaw and sets
 * DialogResult true, so the caller reads the converted text from txtRaw afterwards. Cancel sets
 * DialogResult false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using NetAnalyzer.Unitls;
using Fluent;

namespace NetAnalyzer.Components.EvalRun
{
    /// <summary>
    /// WinScriptInput.xaml 的交互逻辑
    /// </summary>
    public partial class WinScriptInput : RibbonWindow
    {
        public WinScriptInput()
        {
            InitializeComponent();
            this.btnOK.Background = this.btnCancel.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            this.btnOK.Foreground = this.btnCancel.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
            this.txtRaw.Background = new SolidColorBrush(Config.Theme.General_Background);
            this.txtRaw.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
        }

        public void SetTitle(string title)
        {
            this.txtCount.Text = title;
        }

        /// <summary>
        /// 格式化字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string StrToFormat(string str)
        {
            // This only delegates. Both confirm paths call it, so they hand back the same
            // conversion.
            return MangoScriptLib.FormatTools.UnGetString(str);
        }

        #region 事件
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            txtRaw.Text = StrToFormat(txtRaw.Text);
            DialogResult = true;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        /// <summary>
        /// 输入框快捷键
        /// </summary>
        private void TxtRaw_KeyDown(object sender, KeyEventArgs e)
        {
            // The modifier test is a bit mask, so Enter with Control plus other modifiers such as
            // Shift also confirms, while plain Enter does nothing here.
            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (e.Key == Key.Return)//如果同时按了ctrl键和enter键，发送
                {
                    txtRaw.Text = StrToFormat(txtRaw.Text);
                    DialogResult = true;
                }
            }
        }


        /// <summary>
        /// Focus is set on Loaded, when the text box is part of the shown window, so typing can
        /// start at once.
        /// </summary>
        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //聚焦脚本输入框
            this.txtRaw.Focus();
        }
        #endregion
    }

}
