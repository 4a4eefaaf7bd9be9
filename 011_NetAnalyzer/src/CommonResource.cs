using System;

namespace NetAnalyzer
{
    /// <summary>
    /// Shared absolute pack URIs for icons that are built into the application as resources.
    /// </summary>
    public class CommonResource
    {
        public static Uri DeviceIconURL;
        public static Uri RemoteDeviceIconURL;

        public static Uri PsMarkIconURL;
        public static Uri UNPsMarkIconURL;

        public static Uri PayloadIconURL;
        public static Uri PayloadAllIconURL;

        public static Uri FileIconURL;
        public static Uri MangoIconURL;
        /// <summary>
        /// The static constructor runs once, before first use, so every field is set before any
        /// caller reads it.
        /// </summary>
        static CommonResource()
        {
            DeviceIconURL = new Uri("pack://application:,,,/Images/adapter.png", UriKind.Absolute);
            RemoteDeviceIconURL = new Uri("pack://application:,,,/Images/adapter-remote.png", UriKind.Absolute);

            PsMarkIconURL = new Uri("pack://application:,,,/Images/TreeImg_Up.png", UriKind.Absolute);
            UNPsMarkIconURL = new Uri("pack://application:,,,/Images/TreeImg_Down.png", UriKind.Absolute);

            PayloadIconURL = new Uri("pack://application:,,,/Images/icon_10.png", UriKind.Absolute);
            PayloadAllIconURL = new Uri("pack://application:,,,/Images/all-protocol.png", UriKind.Absolute);

            FileIconURL = new Uri("pack://application:,,,/Images/open-file.png", UriKind.Absolute);
            MangoIconURL = new Uri("pack://application:,,,/Images/mango.png", UriKind.Absolute);
        }
    }
}
