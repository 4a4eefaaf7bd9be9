/*
 * A WPF shape whose geometry is a straight line plus optional arrowheads, with a text label drawn
 * separately. DefiningGeometry builds a new frozen StreamGeometry from the current points on every
 * request. OnRender lets Shape stroke that geometry, then draws the text at the line's midpoint,
 * rotated to the line's angle. The properties are plain CLR properties, not dependency properties,
 * so setting one does not by itself trigger a new layout or render.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NetAnalyzer.Unitls.Arrows
{
    /// <summary>
    /// 带文字的箭头线: 从 StartPoint 画到 EndPoint, ArrowEnds 指定画箭头的端点,
    /// 文字沿线居中, IsTextUp 为 true 时在线上方, 否则在下方
    /// </summary>
    public class ArrowLineWithText : Shape
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public ArrowEnds ArrowEnds { get; set; } = ArrowEnds.End;
        public string Text { get; set; }
        public bool IsTextUp { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public double FontSize { get; set; } = 12;

        protected override Geometry DefiningGeometry
        {
            get
            {
                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext ctx = geometry.Open())
                {
                    ctx.BeginFigure(StartPoint, false, false);
                    ctx.LineTo(EndPoint, true, false);
                    // For the start arrow the two arguments swap, so the head points back at
                    // StartPoint.
                    if ((ArrowEnds & ArrowEnds.Start) != 0) ArrowHead(ctx, EndPoint, StartPoint);
                    if ((ArrowEnds & ArrowEnds.End) != 0) ArrowHead(ctx, StartPoint, EndPoint);
                }
                geometry.Freeze();
                return geometry;
            }
        }

        static void ArrowHead(StreamGeometryContext ctx, Point from, Point tip)
        {
            // v runs from the tip back along the line, scaled to 10 units. Rotated by +25° and
            // then by -25°, it gives the two barbs, 50° apart.
            Vector v = from - tip;
            v.Normalize();
            v *= 10;
            Matrix m = Matrix.Identity;
            m.Rotate(25);
            ctx.BeginFigure(tip + v * m, false, false);
            // The stroked segments in to the tip and back out form a V, and the figure is not
            // filled.
            ctx.LineTo(tip, true, true);
            m.Rotate(-50);
            ctx.LineTo(tip + v * m, true, true);
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            if (string.IsNullOrEmpty(Text)) return;
            Vector line = EndPoint - StartPoint;
            double angle = Vector.AngleBetween(new Vector(1, 0), line);
            // 文字不倒置: 线向左时把角度转回来
            if (angle > 90 || angle < -90) angle += 180;
            FormattedText ft = new FormattedText(Text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("Microsoft YaHei"), FontSize, Stroke ?? Brushes.Black) { MaxTextWidth = System.Math.Max(line.Length, 1), TextAlignment = TextAlignment };
            dc.PushTransform(new TranslateTransform(StartPoint.X + line.X / 2, StartPoint.Y + line.Y / 2));
            dc.PushTransform(new RotateTransform(angle));
            // An x of minus half the width centres the box on the midpoint; the y offset sets the
            // text above or below the stroke, one stroke thickness clear of it.
            dc.DrawText(ft, new Point(-ft.MaxTextWidth / 2, IsTextUp ? -ft.Height - StrokeThickness : StrokeThickness));
            dc.Pop();
            dc.Pop();
        }
    }
}
