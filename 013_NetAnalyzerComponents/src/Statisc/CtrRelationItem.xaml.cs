/*
 * A map node: a colored ellipse with an address label, plus the Line shapes that touch it. The
 * host sets Address, Brush, CurrPoion, Rad and the SetOpacity callback. Rad positions the label.
 * The mouse handlers use the lines list, and each Line's LineItem tag, to highlight the node's
 * connections and the nodes at their other ends.
 */
using NetAnalyzer.Core;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NetAnalyzer.Components.Statisc
{
    /// <summary>
    /// Interaction logic for CtrRelationItem.xaml
    /// </summary>
    public partial class CtrRelationItem : UserControl
    {
        public CtrRelationItem()
        {
            InitializeComponent();
        }


        //地址信息结点，相应的线条路径
        public List<Line> lines { get; set; } = new List<Line>();
        public List<Point> PointList { get; set; } = new List<Point>();

        //传递过来的回调函数，用于改变UI的透明度
        public SetOpacityHandler SetOpacity { get; set; }

        /// <summary>
        /// Backed directly by the label's text.
        /// </summary>
        public String Address { get { return this.txtAddress.Text; } set { this.txtAddress.Text = value; } }
        private double _rad = 0;
        /// <summary>
        /// The node's angle in degrees around the circle. The setter picks the label's alignment by
        /// sector, turning it toward the side that faces away from the circle's center. Sectors are
        /// 30 degrees wide around 0, 90, 180 and 270, and 60 degrees wide between them; for
        /// example, 45 gives Bottom/Right. Values outside 0 to 360 keep the previous alignment.
        /// </summary>
        public double Rad
        {
            get { return _rad; }
            set
            {
                _rad = value;

                if (value >= 0 && value < 15)
                {
                    this.txtAddress.VerticalAlignment = VerticalAlignment.Center;
                    this.txtAddress.HorizontalAlignment = HorizontalAlignment.Right;
                }
                else if (value >= 15 && value < 75)
                {
                    this.txtAddress.VerticalAlignment = VerticalAlignment.Bottom;
                    this.txtAddress.HorizontalAlignment = HorizontalAlignment.Right;
                }
                else if (value >= 75 && value < 105)
                {
                    this.txtAddress.VerticalAlignment = VerticalAlignment.Bottom;
                    this.txtAddress.HorizontalAlignment = HorizontalAlignment.Center;
                }
                else if (value >= 105 && value < 165)
                {
                    this.txtAddress.VerticalAlignment = VerticalAlignment.Bottom;
                    this.txtAddress.HorizontalAlignment =HorizontalAlignment.Left;
                }
                else if (value >= 165 && value < 195)
                {
                    this.txtAddress.VerticalAlignment = VerticalAlignment.Center;
                    this.txtAddress.HorizontalAlignment = HorizontalAlignment.Left;
                }
                else if (value >= 195 && value < 255)
                {
                    this.txtAddress.VerticalAlignment = VerticalAlignment.Top;
                    this.txtAddress.HorizontalAlignment = HorizontalAlignment.Left;
                }
                else if (value >= 255 && value < 285)
                {
                    this.txtAddress.VerticalAlignment = VerticalAlignment.Top;
                    this.txtAddress.HorizontalAlignment = HorizontalAlignment.Center;
                }
                else if (value >= 285 && value < 345)
                {
                    this.txtAddress.VerticalAlignment = VerticalAlignment.Top;
                    this.txtAddress.HorizontalAlignment = HorizontalAlignment.Right;
                }
                if (value >= 345 && value < 360)
                {
                    this.txtAddress.VerticalAlignment = VerticalAlignment.Center;
                    this.txtAddress.HorizontalAlignment = HorizontalAlignment.Right;
                }
            }
        }
        /// <summary>
        /// The node color is the ellipse fill, and MouseLeave also reuses it as the label color.
        /// </summary>
        public Brush Brush { get { return this.elpHost.Fill; } set { this.elpHost.Fill = value; } }
        /// <summary>
        /// The canvas point where this node's lines attach, set by the host.
        /// </summary>
        public Point CurrPoion { get; set; }

        /// <summary>
        /// Dims the whole canvas to 0.1 through the host callback. It then brings each connected
        /// line, and both of its end nodes, back to full opacity, thickening the line to 5 and
        /// enlarging each dot to 20 with a black label at font size 12. The callback must be set
        /// before the pointer enters, which LoadHostMap does.
        /// </summary>
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            SetOpacity(0.1);
            foreach (var item in this.lines)
            {
                item.StrokeThickness = 5;
                item.Opacity = 1;
                var line = item.Tag as LineItem;

                line.item1.txtAddress.FontSize = 12;
                line.item1.txtAddress.Foreground = Brushes.Black;
                line.item1.elpHost.Height = line.item1.elpHost.Width = 20;
                line.item1.Opacity = 1;

                line.item2.txtAddress.FontSize = 12;
                line.item2.txtAddress.Foreground = Brushes.Black;
                line.item2.elpHost.Height = line.item2.elpHost.Width = 20;
                line.item2.Opacity = 1;
            }
        }

        /// <summary>
        /// Undoes the highlight. SetOpacity(1) restores every canvas child, then each line returns
        /// to thickness 1 and each end node to size 15, with font size 8 in the node's own fill
        /// color.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            SetOpacity(1);
            foreach (var item in this.lines)
            {
                item.StrokeThickness = 1;
                var line = item.Tag as LineItem;
                line.item1.txtAddress.FontSize = 8;
                line.item1.txtAddress.Foreground = line.item1.Brush;
                line.item1.elpHost.Height = line.item1.elpHost.Width = 15;

                line.item2.txtAddress.FontSize = 8;
                line.item2.txtAddress.Foreground = line.item2.Brush;
                line.item2.elpHost.Height = line.item2.elpHost.Width = 15;
            }
        }
    }
}
