/*
 * Converts a binding value to a WPF Visibility, and as a markup extension returns itself so XAML
 * can use it inline. Only a true boolean gives Visible, and ConvertBack always returns null.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace NetAnalyzer.Unitls.Styles
{
    /// <summary>
    /// BooleanToVisibilityConverter的说明
    /// </summary>
    public class B2VConverter : MarkupExtension, IValueConverter
    {
        public B2VConverter() { }
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-boolean value fails the type test and is treated the same as false.
            if (((value is bool?) && ((bool?)value).Value == true))
            {
                return Visibility.Visible;
            }
            else
            {
                // Any non-null parameter, whatever its content, gives Collapsed, which frees the
                // layout space; with no parameter, Hidden keeps the space reserved.
                if (parameter != null)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }

        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
