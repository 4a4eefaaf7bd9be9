/*
 * A cover page with header and footer hidden, whose background is exposed as an image brush.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NetAnalyzer.Components.Report
{
    public class CoverPages : DocPage
    {
        public CoverPages()
        {
            this.IsShowPageHead = false;
            this.IsShowPageFoot = false;
        }

        /// <summary>
        /// The getter yields null when the current Background is not an ImageBrush.
        /// </summary>
        public ImageBrush CoverBackGround { get { return this.Background as ImageBrush; } set { this.Background = value; } }

    }
}
