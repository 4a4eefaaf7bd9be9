/*
 * Shows text in a themed window and lets the user re-lay it out as hex. The first click on any
 * format button caches the box's current text in rawText. Every later format parses that cached
 * text rather than what is displayed, so switching layouts never re-parses already formatted
 * output. A parse failure puts the raw text back.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using NetAnalyzer.Unitls.UI;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Components.EvalRun
{
    /// <summary>
    /// WinContent.xaml 的交互逻辑
    /// </summary>
    public partial class WinContent : Window
    {
        public WinContent()
        {
            InitializeComponent();
            ChangeTheme();
        }
        /// <summary>
        /// 更改主题
        /// </summary>
        public void ChangeTheme()
        {
            this.Background = new SolidColorBrush(Config.Theme.General_Background);
            txtData.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            txt_info.Foreground = txtData.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #region 格式优化
        /// <summary>
        /// Stays empty until a format button is first used; once set it is never updated, so later
        /// edits in the box are ignored by formatting.
        /// </summary>
        private string rawText = "";

        private void Btn_Class_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(rawText))
                rawText = txtData.Text;
            try
            {
                byte[] datas = FormatTools.StrToArry(rawText);
                txtData.Text = FormatTools.ConvertToHexText(datas, false);
            }
            catch (Exception)
            {
                // On any parse or format error the original text is restored, and the exception is
                // swallowed.
                txtData.Text = rawText;
                return;
            }
        }

        private void Btn_128_Click(object sender, RoutedEventArgs e)
        {
            // Button names do not match the counts passed: Btn_128 passes 64, Btn_64 passes 32,
            // and Btn_32 passes 16.
            FormatToString(64);
        }

        private void Btn_64_Click(object sender, RoutedEventArgs e)
        {
            FormatToString(32);
        }

        private void Btn_32_Click(object sender, RoutedEventArgs e)
        {
            FormatToString(16);
        }

        private void FormatToString(int count)
        {
            if (string.IsNullOrEmpty(rawText))
                rawText = txtData.Text;
            try
            {
                byte[] datas = FormatTools.StrToArry(rawText);
                // count is passed unchanged to getArryStringWithSpace, which produces the spaced
                // layout.
                txtData.Text = FormatTools.getArryStringWithSpace(datas, count);
            }
            catch (Exception)
            {
                txtData.Text = rawText;
                return;
            }
        }
        #endregion
    }
}
