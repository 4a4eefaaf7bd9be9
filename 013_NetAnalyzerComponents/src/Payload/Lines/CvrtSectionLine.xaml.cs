/*
 * User control that switches between a display element, txtSection, and an editable text box,
 * txtRealSection, and shows only one of them at a time. Double-clicking the display reveals the
 * text box. Losing focus or pressing Enter hides the text box and brings the display back.
 * DisplayTitle writes into the text box, whose colours come from the theme at construction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using NetAnalyzer.Unitls;

namespace NetAnalyzer.Components.Payload.Lines
{
    /// <summary>
    /// CvrtSectionLine.xaml 的交互逻辑
    /// </summary>
    public partial class CvrtSectionLine : UserControl
    {
        public CvrtSectionLine()
        {
            InitializeComponent();

            this.txtRealSection.Background = new SolidColorBrush(Config.Theme.General_Background);
            this.txtRealSection.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
        }

        /// <summary>
        /// 显示标题
        /// </summary>
        public void DisplayTitle(String title)
        {
            this.txtRealSection.Text = title;
        }

        private void TxtSection_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A ClickCount of 2 or more counts as a double click; a single click leaves the view
            // unchanged.
            if (e.ClickCount >= 2)
            {
                this.ChangeShow(true);
            }
        }

        private void TxtRealSection_LostFocus(object sender, RoutedEventArgs e)
        {
            this.ChangeShow(false);
        }

        private void TxtRealSection_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter only switches the view back; the event is not marked handled, so the text
                // box still receives the key.
                this.ChangeShow(false);
            }
        }

        /// <summary>
        /// 更改两种模式
        /// </summary>
        private void ChangeShow(Boolean isShow)
        {
            // true shows the editable box and collapses txtSection; false does the opposite.
            this.txtSection.Visibility = isShow ? Visibility.Collapsed : Visibility.Visible;
            this.txtRealSection.Visibility = isShow ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
