/*
 * Shows a themed modal message window and returns which button closed it. Show builds the window,
 * hides the buttons not asked for, presets Result, picks an icon and blocks in ShowDialog. Each
 * button handler then overwrites Result and closes the window, so Show returns either the pressed
 * button or the preset value.
 */
using Fluent;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace NetAnalyzer.Unitls.UI
{
    /// <summary>
    /// NMessageBox.xaml 的交互逻辑
    /// </summary>
    public partial class NMessageBox : RibbonWindow
    {
        /// <summary>
        /// 默认按钮
        /// </summary>
        public NDialogResult Result;

        public NMessageBox()
        {
            InitializeComponent();
            // Theme colours are applied after InitializeComponent because the named controls exist
            // only once the XAML has loaded; all four buttons share one header brush pair.
            Background = new SolidColorBrush(Config.Theme.General_Background);
            txtInfo.Foreground= new SolidColorBrush(Config.Theme.General_Foreground);
            btnYes.Foreground= btnCancel.Foreground= btnOK.Foreground = btnNo.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
            btnYes.Background = btnCancel.Background = btnOK.Background = btnNo.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
        }

        /// <summary>
        /// Result is preset to the value returned when the window is closed without pressing a
        /// button. OkCancel, YesNoCancel and YesCancel give Cancel, YesNo gives No, and any other value gives
        /// OK.
        /// </summary>
        public static NDialogResult Show(Window host, string msg, string title = "NetAnalyzer提示", NMessageButton button = NMessageButton.OK, BitmapSource icon = null, double minHeight = 0)
        {
            NMessageBox w = new NMessageBox();
            // A minHeight of 0 puts no lower bound on the window height.
            w.MinHeight = minHeight;
            w.txtInfo.Text = msg;
            // The prefix is added to any title, the default one included.
            w.Title = "NetAnalyzer " + title;
            // With a host the window becomes its owned child; otherwise it is centred on the
            // screen.
            if (host != null)
            {
                w.Owner = host;
            }
            else
            {
                w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            // Hidden buttons keep their layout space, unlike Collapsed ones, so the visible
            // buttons stay where the XAML places them.
            switch (button)
            {
                case NMessageButton.OkCancel:
                    w.btnYes.Visibility = Visibility.Hidden;
                    w.btnNo.Visibility = Visibility.Hidden;
                    w.Result = NDialogResult.Cancel;
                    break;
                case NMessageButton.YesNo:
                    w.btnOK.Visibility= Visibility.Hidden;
                    w.btnCancel.Visibility = Visibility.Hidden;
                    w.Result = NDialogResult.No;
                    break;
                case NMessageButton.YesNoCancel:
                    w.btnOK.Visibility = Visibility.Hidden;
                    w.Result = NDialogResult.Cancel;
                    break;
                case NMessageButton.YesCancel:
                    w.btnNo.Visibility = Visibility.Hidden;
                    w.btnOK.Visibility = Visibility.Hidden;
                    w.Result = NDialogResult.Cancel;
                    break;
                default:
                    w.btnYes.Visibility = Visibility.Hidden;
                    w.btnNo.Visibility = Visibility.Hidden;
                    w.btnCancel.Visibility = Visibility.Hidden;
                    w.Result = NDialogResult.OK;
                    break;
            }
            if (icon == null)
            {
                w.imgIcon.Source = NMesageIcon.Default;
            }
            else
            {
                w.imgIcon.Source = icon;
            }
            // ShowDialog blocks until the window closes, so Result is read only after a button
            // handler or the close box has run.
            w.ShowDialog();
            return w.Result;
        }

        private void btnYesClick(object d, RoutedEventArgs e)
        {
            Result = NDialogResult.Yes;
            // Setting DialogResult on a window opened with ShowDialog closes it, and Result must
            // be set first because it is what Show returns.
            DialogResult = true;
        }

        private void btnNoClick(object d, RoutedEventArgs e)
        {
            Result = NDialogResult.No;
            DialogResult = true;
        }

        private void btnOKClick(object d, RoutedEventArgs e)
        {
            Result = NDialogResult.OK;
            DialogResult = true;
        }

        private void btnCanceClick(object d, RoutedEventArgs e)
        {
            Result = NDialogResult.Cancel;
            DialogResult = true;
        }
    }
}
