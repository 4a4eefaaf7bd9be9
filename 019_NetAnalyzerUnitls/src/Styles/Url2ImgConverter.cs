/*
 * Turns a string binding value into a BitmapImage loaded from that relative or absolute URI and
 * passes an existing BitmapImage through unchanged. As a markup extension it returns itself for
 * inline XAML use, and ConvertBack always returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Globalization;
namespace NetAnalyzer.Unitls.Styles
{
    public class Url2ImgConverter : MarkupExtension, IValueConverter
    {
        public Url2ImgConverter() { }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BitmapImage image = null;
            // A null value fails this test, so it reaches the final return.
            if (value is string)
            {
                Uri u = new Uri(value.ToString(), UriKind.RelativeOrAbsolute);
                if (u == null) return null;
                image = new BitmapImage(u);
                return image;
            }
            else if (value is BitmapImage)
            {
                return value;
            }
            // Reached for null or any other type; image is still null here, so the binding gets
            // null.
            return image;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

}
