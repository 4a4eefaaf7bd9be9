/*
 * Draws a connection map in which each distinct address is a node spaced evenly on a circle, and
 * each source–destination pair is a line between two nodes. LoadHostMap rebuilds the map from
 * scratch: it collects addresses, places CtrRelationItem nodes, builds deduplicated LineItem
 * records, draws the lines and then adds the nodes. Each Line is registered on both end nodes and
 * tagged with its LineItem. Every node also receives SetOpacity as a callback, which lets hovering
 * over a node dim the canvas and highlight its neighbours.
 */
using NetAnalyzer.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NetAnalyzer.Components.Statisc
{
    /// <summary>
    /// Interaction logic for CtrRelationHost.xaml
    /// </summary>
    public partial class CtrRelationHost : UserControl
    {
        public List<String> DrawDotCircle { get; set; } = new List<string>();

        //设备点的主题颜色，依次向下使用
        private Color[] colorList = new Color[] { 

            Color.FromRgb(42, 87, 6),
            Color.FromRgb(18, 150, 219),
            Color.FromRgb(19, 34, 122),
            Color.FromRgb(224, 98, 13),
            Color.FromRgb(127, 97, 158),
            Color.FromRgb(216, 30, 6),
            Color.FromRgb(155, 202, 99),
            Color.FromRgb(250, 216, 96),
            Color.FromRgb(243, 164, 59),
            Color.FromRgb(96, 192, 221),
            Color.FromRgb(215, 80, 75),
            Color.FromRgb(198, 229, 121),
            Color.FromRgb(244, 224, 1),
            Color.FromRgb(240, 128, 90),
            Color.FromRgb(38, 192, 192)

        };

        //视图长度，宽的中心点
        private readonly double CircleAngle = Math.PI * 2;
        /// <summary>
        /// The top-left corners of the nodes lie on a circle of radius 250 around (250, 250).
        /// </summary>
        private readonly double radius = 250;
        private readonly double Xoffset = 250;
        private readonly double Yoffset = 250;
        //决定线条是否重复判断
        LineCompare<LineItem> LineCompare = new LineCompare<LineItem>();
        //点阵视图
        List<CtrRelationItem> DotList = new List<CtrRelationItem>();
        //点阵字典
        Dictionary<String, CtrRelationItem> PointDic = new Dictionary<String, CtrRelationItem>();
        //本次采样中的所有连线
        List<LineItem> lineList = new List<LineItem>();

        public CtrRelationHost()
        {
            InitializeComponent();


        }

        /// <summary>
        /// 加载地图
        /// </summary>
        /// <param name="rawlist"></param>
        public void LoadHostMap(List<HostItem> rawlist)
        {
            // Clears all per-load state so a repeated call starts from an empty map.
            this.cvHost.Children.Clear();
            DotList.Clear();
            PointDic.Clear();
            lineList.Clear();

            //统计连接数
            List<String> AddressList = new List<string>();
            // Addresses are kept in first-seen order, source before destination, and that order
            // fixes each node's position and color. PointDic gets a placeholder here, which is
            // replaced once the node is built.
            foreach (var item in rawlist)
            {
                if (!AddressList.Contains(item.SrcAddr))
                {
                    AddressList.Add(item.SrcAddr);
                    PointDic.Add(item.SrcAddr, new CtrRelationItem());
                }
                if (!AddressList.Contains(item.DstAddr))
                {
                    AddressList.Add(item.DstAddr);
                    PointDic.Add(item.DstAddr, new CtrRelationItem());
                }
                    
            }
            if (AddressList == null || AddressList.Count == 0)
                return;
            //建立对应的设备点
            var angle1 = CircleAngle / AddressList.Count;
            // Node i sits at angle i·2π/N. With 4 addresses, node 1 gets x = 250, y = 500 and Rad
            // = 90. It lies below the center because canvas y grows downward, so indices advance
            // clockwise.
            for (int i = 0; i < AddressList.Count; i++)
            {
                var x = Math.Cos(i * angle1) * radius + Xoffset;
                var y = Math.Sin(i * angle1) * radius + Yoffset;
                // CurrPoion is the point where lines attach, offset (55, 20) from the node's
                // top-left.
                CtrRelationItem item = new CtrRelationItem()
                {
                    Address = AddressList[i],
                    CurrPoion = new Point(x + 55, y + 20),
                    Brush = new SolidColorBrush(colorList[i % colorList.Length]),
                    Rad = (i * angle1* 180/Math.PI)
                    
                };
                Canvas.SetLeft(item, x);
                Canvas.SetTop(item, y);
                PointDic[AddressList[i]] = item;
                DotList.Add(item);
            }

            //建立设备和点的连线
            foreach (var p in rawlist)
            {
                LineItem line = new LineItem();
                // "ip" in any letter case gives a green line; anything else gives red.
                if (p.ProtocolType.ToLower() == "ip")
                    line.LineColor = Brushes.Green;
                else
                    line.LineColor = Brushes.Red;

                line.p1 = PointDic[p.SrcAddr].CurrPoion;
                line.p2 = PointDic[p.DstAddr].CurrPoion;

                line.item1 = PointDic[p.SrcAddr];
                line.item2 = PointDic[p.DstAddr];

                // Endpoints that match in either direction count as one line, so A→B and B→A are
                // drawn once, colored by whichever came first.
                if (!lineList.Contains(line, this.LineCompare))
                    lineList.Add(line);
            }

            //绘线
            foreach (var s in lineList)
            {
                Line l1 = new Line();
                l1.Tag = s;
                l1.Stroke = s.LineColor;
                l1.StrokeThickness = 1;
                l1.X1 = s.p1.X;
                l1.Y1 = s.p1.Y;
                l1.X2 = s.p2.X;
                l1.Y2 = s.p2.Y;

                s.item1.lines.Add(l1);
                s.item2.lines.Add(l1);

                this.cvHost.Children.Add(l1);
            }
            //最后打点
            foreach (var d in DotList)
            {
                // Nodes are added after the lines so they draw on top of them.
                d.SetOpacity = SetOpacity;
                this.cvHost.Children.Add(d);
            }
            
        }


        //改变framwork的opacity
        public void SetOpacity(Double i)
        {
            // Applies to lines and nodes alike; the hover handlers then lift the highlighted ones
            // back to full opacity.
            foreach (UIElement item in cvHost.Children)
            {
                item.Opacity = i;
            }

        }


    }





    /// <summary>
    /// Two LineItems are equal when their endpoints match exactly, in the same or reversed order.
    /// The constant hash code leaves equality to Equals alone.
    /// </summary>
    public class LineCompare<T> : IEqualityComparer<T>
    {
        public bool Equals(T x, T y)
        {
        
                LineItem tx = x as LineItem;
                LineItem ty = y as LineItem;
                //线段方向相同
                if (tx.p1 == ty.p1 && tx.p2 == ty.p2)
                    return true;
                //线段方向相反
                if (tx.p1 == ty.p2 && tx.p2 == ty.p1)
                    return true;


            return false;
        }

        public int GetHashCode(T obj)
        {
            return 1;
        }
    }
    /// <summary>
    /// One undirected connection; hover handlers reach it through the drawn Line's Tag.
    /// </summary>
    public class LineItem
    {
        public Point p1 { get; set; }
        public Point p2 { get; set; }

        public SolidColorBrush LineColor { get; set; }
        public CtrRelationItem item1 { get; set; }
        public CtrRelationItem item2 { get; set; }
    }


}
