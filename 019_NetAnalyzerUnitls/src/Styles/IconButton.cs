/*
 * Button subclass that adds an ImgSource dependency property holding an ImageSource, registered in
 * the static constructor without metadata, so its default is null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NetAnalyzer.Unitls.Styles
{
    public class IconButton:Button
    {
        public static readonly DependencyProperty ImgSourceProperty;
        public ImageSource ImgSource
        {
            get
            {
                return (ImageSource)GetValue(ImgSourceProperty);
            }
            set
            {
                SetValue(ImgSourceProperty, value);
            }
        }

        static IconButton()
        {
            ImgSourceProperty = DependencyProperty.Register("ImgSource", typeof(ImageSource), typeof(IconButton), null);
        }
    }
}
