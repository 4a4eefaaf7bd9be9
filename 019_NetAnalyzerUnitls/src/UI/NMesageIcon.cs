/*
 * Supplies icons for message windows as WPF BitmapSource values by converting a WinForms Bitmap
 * through Tools.BitmapToBitmapSource.
 */
using System.Drawing;
using System.Windows.Media.Imaging;
using NetAnalyzer.Unitls.Properties;

namespace NetAnalyzer.Unitls.UI
{
    public class NMesageIcon
    {
        /// <summary>
        /// Every property converts again on each read, since nothing is cached, and all five call
        /// Resources.GetBitmap with no argument.
        /// </summary>
        public static BitmapSource Default { get { return Toobitb(Resources.GetBitmap()); } }
        public static BitmapSource Error { get { return Toobitb(Resources.GetBitmap()); } }
        public static BitmapSource Warning { get { return Toobitb(Resources.GetBitmap()); } }
        public static BitmapSource Info { get { return Toobitb(Resources.GetBitmap()); } }
        public static BitmapSource Question { get { return Toobitb(Resources.GetBitmap()); } }

        static BitmapSource Toobitb(Bitmap d)
        {
            return Tools.BitmapToBitmapSource(d);
        }
    }
}
