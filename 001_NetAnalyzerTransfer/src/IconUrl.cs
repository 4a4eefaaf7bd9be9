/*
 * Provides absolute pack URIs for bundled images, which the main window turns into bitmaps for its
 * about panel, script buttons and convert buttons.
 */
using System;

namespace NetAnalyzer.Transfer
{
    public class IconUrl
    {
        public IconUrl()
        { }

        public static Uri Icon = new Uri("pack://application:,,,/Images/transfer.png", UriKind.Absolute);

        

        public static Uri CovertIconURL = new Uri("pack://application:,,,/Images/iconcvrt.png", UriKind.Absolute);

        public static Uri MangoIconURL = new Uri("pack://application:,,,/Images/mangoBlue.png", UriKind.Absolute);

    }
}
