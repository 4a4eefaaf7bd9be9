/*
 * Shows a modeless tip that fades out and closes by itself. Loaded starts a one-shot timer of
 * AutoCloseTimer ms, whose tick starts timerb; timerb lowers Opacity by 0.01 every 10 ms and
 * closes the window at 0.02 or below, about 98 ticks from full opacity. Moving the mouse over the
 * tip restores it and stops the fade, leaving restarts the fade, and a double-click closes it.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace NetAnalyzer.Unitls.UI
{
    /// <summary>
    /// NTips.xaml 的交互逻辑
    /// </summary>
    public partial class NTips : Window
    {
        private int AutoCloseTimer { get; set; }

        public NTips()
        {
            AutoCloseTimer = 3000;
            InitializeComponent();            
            timerb.Tick += timerb_Tick;
        }
        private void Window_Loaded(object s, RoutedEventArgs e)
        {
            IniteAutoClose();
        }

        public void IniteAutoClose()
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            // The timer stops itself after its first tick, so it fires once, and mouse movement
            // does not cancel it.
            timer.Tick += (s, e) =>
            {
                CloseOpacity();
                timer.Stop();
            };

            timer.Interval = AutoCloseTimer;
            timer.Start();
        }

        private void Window_MouseMove(object d, MouseEventArgs e)
        {
            this.Opacity = 1;
            timerb.Stop();
        }
        private void Window_MouseLeave(object d, MouseEventArgs e)
        {
            CloseOpacity();
        }

        public void CloseOpacity()
        {
            timerb.Interval = 10;
            timerb.Start();
        }

        public static void Show(Window host, string msg, int keeplong = 3000)
        {
            var w = new NTips();
            // Set before Show so the Loaded handler reads keeplong rather than the 3000 from the
            // constructor.
            w.AutoCloseTimer = keeplong;
            w.txtInfo.Text = msg;
            if (host != null)
            {
                w.Owner = host;
            }
            else
            {
                w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            w.Show();
        }

        private void Window_MouseDoubleClick(object d, MouseButtonEventArgs e)
        {
            this.Close();
        }

        System.Windows.Forms.Timer timerb = new System.Windows.Forms.Timer();

        private void timerb_Tick(object d, EventArgs e)
        {
            this.Opacity -= 0.01;
            if (this.Opacity <= 0.02)
            {
                this.Close();
                timerb.Stop();
            }
        }

    }
}
