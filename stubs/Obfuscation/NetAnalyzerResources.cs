// Stand-in for the obfuscated image getters of NetAnalyzer.Properties.Resources that part 011
// (NetAnalyzer: FrmMain.BuildLayout, the protocol icon list) calls. They decode nothing: no resource
// name is known for them, so each returns a new blank 16x16 bitmap (ImageList refuses null).
namespace NetAnalyzer.Properties
{
    internal partial class Resources
    {
        internal static System.Drawing.Bitmap wpZo1qHMyB() => new System.Drawing.Bitmap(16, 16);
        internal static System.Drawing.Bitmap xFQJJlhFe3() => new System.Drawing.Bitmap(16, 16);
        internal static System.Drawing.Bitmap TCaoNyheCJ() => new System.Drawing.Bitmap(16, 16);
        internal static System.Drawing.Bitmap uUyouuQWnV() => new System.Drawing.Bitmap(16, 16);
        internal static System.Drawing.Bitmap Vwco4GTvV5() => new System.Drawing.Bitmap(16, 16);
        internal static System.Drawing.Bitmap AKLopQaCZg() => new System.Drawing.Bitmap(16, 16);
        internal static System.Drawing.Bitmap llGoOVIMPY() => new System.Drawing.Bitmap(16, 16);
        internal static System.Drawing.Bitmap dAsoWpoSpK() => new System.Drawing.Bitmap(16, 16);
        internal static System.Drawing.Bitmap FDToYyxswl() => new System.Drawing.Bitmap(16, 16);
        internal static System.Drawing.Bitmap OSFoF0amvI() => new System.Drawing.Bitmap(16, 16);
        internal static System.Drawing.Bitmap Fe5oKkqS7u() => new System.Drawing.Bitmap(16, 16);
    }
}
