/*
 * Serializable set of WPF colors grouped under a ThemeName: backgrounds and foregrounds for
 * general, header, menu and selection areas, plus a border color. It holds values only and has no
 * logic.
 */
using System.Windows.Media;

namespace NetAnalyzer.Unitls
{
    [System.Serializable()]
    public class Theme
    {
        public string ThemeName { set; get; }

        public Color General_Background { set; get; }

        public Color Header_BackGround { set; get; }

        public  Color Header_ForeGround { set; get; }

        public Color General_Foreground { set; get; }

        public  Color  BorderColor { set; get; }

        public  Color  Menu_Background { set; get; }

        public  Color  Menu_Foreground { set; get; }

        public  Color  Select_Background { set; get; }

        public  Color  Select_Foreground { set; get; }

    }
}
