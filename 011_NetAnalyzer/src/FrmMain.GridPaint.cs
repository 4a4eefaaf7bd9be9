/*
 * Updates the main form's total-count label from the current packet list, and paints a one-pixel
 * border in the theme background colour around the packet grid.
 */
using System.Runtime.CompilerServices;

using NetAnalyzer.Core;
using NetAnalyzer.Unitls;

namespace NetAnalyzer
{
    public partial class FrmMain
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateTotalCount()
        {
            // A null CurrPacketList shows a fixed lookup string instead of a count.
            LabTotalCount.Text = StringTable.StringLookup.x1lJGb81vx(2418) + (PacketCaptureManager.CurrPacketList == null ? StringTable.StringLookup.x1lJGb81vx(2430) : PacketCaptureManager.CurrPacketList.Count.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnGridPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Pen borderPen = new System.Drawing.Pen(ConvertTools.ColorConvert(Config.Theme.General_Background));
            // One is subtracted because DrawRectangle reaches one pixel past width and height, so
            // otherwise the right and bottom edges would fall outside the grid.
            e.Graphics.DrawRectangle(borderPen, new System.Drawing.Rectangle(0, 0, PacketGrid.Width - 1, PacketGrid.Height - 1));
        }
    }
}
