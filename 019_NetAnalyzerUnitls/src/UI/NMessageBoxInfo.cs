/*
 * Shows a themed modal message box and returns which button closed it. Show builds the window and
 * fills the main message and the secondary text. It picks which of the four buttons stay visible
 * and presets Result for that layout. It then blocks in ShowDialog and returns Result. Each button
 * handler overwrites Result before closing, so closing the window any other way returns the preset
 * value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace NetAnalyzer.Unitls.UI
{
    /// <summary>
    /// NMessageBoxInfo.xaml 的交互逻辑
    /// </summary>
    public partial class NMessageBoxInfo : Fluent.RibbonWindow
    {
        /// <summary>
        /// Read by Show after ShowDialog returns. It is preset per layout, so closing without a
        /// click yields Cancel, No or OK.
        /// </summary>
        public NDialogResult Result;
        public NMessageBoxInfo()
        {
            InitializeComponent();
            // Each brush is built from the theme Color at construction, so later changes to
            // Config.Theme do not reach an open box.
            this.Background = new SolidColorBrush(Config.Theme.General_Background);
            this.txtInfo.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            this.btnYes.Foreground = this.btnCancel.Foreground = this.btnOK.Foreground = this.btnNo.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
            this.btnYes.Background = this.btnCancel.Background = this.btnOK.Background = this.btnNo.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            this.txtList.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            this.txtList.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);            
        }
        public static NDialogResult Show(System.Windows.Window host, string msg, string appMsg, string title = "NetAnalyzer提示", NMessageButton button = NMessageButton.OK, System.Windows.Media.Imaging.BitmapSource icon = null)
        {
            NMessageBoxInfo form = new NMessageBoxInfo();
            form.txtInfo.Text = msg;
            form.txtList.Text = appMsg;
            form.Title = " " + title;
            // Without an owner the box is centered on screen. With one, only Owner is set, and the
            // startup location stays as the window defines it.
            if (host != null)
            {
                form.Owner = host;
            }
            else
            {
                form.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            }
            // Hidden keeps each unused button's layout slot, so the remaining buttons stay where
            // the layout puts them. For example, YesNoCancel hides only OK and shows Yes, No and
            // Cancel.
            switch (button)
            {
                case NMessageButton.OkCancel:
                    form.btnYes.Visibility = Visibility.Hidden;
                    form.btnNo.Visibility = Visibility.Hidden;
                    form.Result = NDialogResult.Cancel;
                    break;
                case NMessageButton.YesNo:
                    form.btnOK.Visibility = Visibility.Hidden;
                    form.btnCancel.Visibility = Visibility.Hidden;
                    form.Result = NDialogResult.No;
                    break;
                case NMessageButton.YesNoCancel:
                    form.btnOK.Visibility = Visibility.Hidden;
                    form.Result = NDialogResult.Cancel;
                    break;
                // Any unlisted enum value also gets the OK-only layout.
                case NMessageButton.OK:
                default:
                    form.btnYes.Visibility = Visibility.Hidden;
                    form.btnNo.Visibility = Visibility.Hidden;
                    form.btnCancel.Visibility = Visibility.Hidden;
                    form.Result = NDialogResult.OK;
                    break;
            }

            // A null icon falls back to NMesageIcon.Default.
            if (icon == null)
            {
                form.imgIcon.Source = NMesageIcon.Default;
            }
            else
            {
                form.imgIcon.Source = icon;
            }
            // Blocks until a button handler sets DialogResult or the window is closed.
            form.ShowDialog();
            return form.Result;
        }
        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            this.Result = NDialogResult.Yes;
            // Setting DialogResult closes the modal window. It is true for every button, so
            // callers must use Result to tell which one was pressed.
            this.DialogResult = true;
        }
        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.Result = NDialogResult.No;
            this.DialogResult = true;
        }
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Result = NDialogResult.OK;
            this.DialogResult = true;
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Result = NDialogResult.Cancel;
            this.DialogResult = true;
        }
    }
}
