/*
 * A modal dialog for entering hex text: the constructor applies theme colours, Loaded focuses the
 * text box, and OK converts the text through FormatTools.StrToArry, closing with true only when
 * bytes came back.
 */
using Fluent;
using System;
using System.Windows;
using System.Windows.Media;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// Takes hex text such as "01 02 ff" and gives the bytes in Data when it closes with OK.
    /// Empty or unparsable text keeps the dialog open.
    /// </summary>
    public partial class WinHexStrToBytes : RibbonWindow
    {
        public WinHexStrToBytes()
        {
            InitializeComponent();
            txtRaw.Background = new SolidColorBrush(Config.Theme.General_Background);
            txtRaw.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            btnOK.Background = btnCancel.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            btnOK.Foreground = btnCancel.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
        }

        public byte[] Data { get; set; }

        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            txtRaw.Focus();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Data = FormatTools.StrToArry(txtRaw.Text);
                // A null or empty result returns without setting DialogResult, so the dialog stays
                // open with Data holding that result.
                if (Data == null || Data.Length == 0) return;
                DialogResult = true;
            }
            catch (Exception ex)
            {
                // A conversion exception shows its message and keeps the dialog open; Data keeps
                // its earlier value because the assignment never completed.
                NMessageBox.Show(this, ex.Message, "NetAnalyzer提示", NMessageButton.OK, null, 200);
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
