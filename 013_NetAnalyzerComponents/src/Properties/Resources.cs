// The part's resources (Properties/Resources.resx): two texts and four pictures, blank
// placeholders here (empty texts, 1x1 transparent PNG files under Resources/).
namespace NetAnalyzer.Components.Properties
{
    internal static class Resources
    {
        static readonly System.Resources.ResourceManager Manager =
            new System.Resources.ResourceManager("NetAnalyzer.Components.Properties.Resources", typeof(Resources).Assembly);

        static System.Drawing.Bitmap GetBitmap(string name) => new System.Drawing.Bitmap(Manager.GetStream(name));

        internal static string SoftInfo => Manager.GetString("SoftInfo");
        internal static string SendBugMessage => Manager.GetString("SendBugMessage");
        internal static System.Drawing.Bitmap iconPlus => GetBitmap("iconPlus");
        internal static System.Drawing.Bitmap iconSub => GetBitmap("iconSub");
        internal static System.Drawing.Bitmap hostpic1 => GetBitmap("hostpic1");
        internal static System.Drawing.Bitmap reDeviceIcon => GetBitmap("reDeviceIcon");
    }
}
