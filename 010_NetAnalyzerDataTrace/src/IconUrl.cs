/*
 * Exposes one absolute WPF pack URI for an icon, built once in the static constructor.
 */
using System;

namespace NetAnalyzer.DataTrace
{
    public class IconUrl
    {
        public static Uri Icon;

        static IconUrl()
        {
            Icon = new Uri("pack://application:,,,/DataTrace;component/Image/registLog.ico", UriKind.Absolute);
        }

    }
}
