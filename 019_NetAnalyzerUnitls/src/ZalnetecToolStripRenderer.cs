/*
 * Paints toolbar and menu backgrounds and item text from Config.Theme. The theme is read on every
 * paint, so a theme change shows on the next repaint. Selected items switch to the select colours,
 * and all other drawing is left to ToolStripProfessionalRenderer.
 */
using System.Drawing;
using System.Windows.Forms;

namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// 按 Config.Theme 的菜单颜色绘制 WinForms 菜单
    /// </summary>
    public class ZalnetecToolStripRenderer : ToolStripProfessionalRenderer
    {
        public static ToolStripRenderer CreatMyToolStripRenderer()
        {
            return new ZalnetecToolStripRenderer();
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            e.Graphics.Clear(Config.Theme.Menu_Background.ColorConvert());
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            var color = e.Item.Selected ? Config.Theme.Select_Background : Config.Theme.Menu_Background;
            using (var brush = new SolidBrush(color.ColorConvert()))
            {
                // The rectangle starts at Point.Empty because item-background painting uses the
                // item's own coordinates.
                e.Graphics.FillRectangle(brush, new Rectangle(Point.Empty, e.Item.Size));
            }
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            e.TextColor = (e.Item.Selected ? Config.Theme.Select_Foreground : Config.Theme.Menu_Foreground).ColorConvert();
            base.OnRenderItemText(e);
        }
    }
}
