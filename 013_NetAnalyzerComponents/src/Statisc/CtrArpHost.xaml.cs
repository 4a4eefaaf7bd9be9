/*
 * Draws an ARP exchange as a ring diagram. A switch icon sits at the canvas centre, and the
 * querying host and each host that replied are spaced evenly on a circle around it. Each of them
 * gets a pair of arrows to and from the centre, labelled with request or reply text. LoadHostMap
 * rebuilds everything from one PacketArpItem on every call: it clears the canvas and lists, builds
 * the item controls, positions them, then adds the arrows. GetRequestValue and GetReplyValue turn
 * the host's request and reply dictionaries into short multi-line labels.
 */
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.Arrows;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace NetAnalyzer.Components.Statisc
{
    /// <summary>
    /// CtrArpHost.xaml 的交互逻辑
    /// </summary>
    public partial class CtrArpHost : UserControl
    {
        /// <summary>
        /// Ring geometry in canvas units. Items sit on a circle of radius 300 centred at (370,
        /// 370), and arrows run between 0.85 and 0.15 of that radius.
        /// </summary>
        private readonly double CircleAngle = 2 * Math.PI;//圆周弧度
        private readonly double radius = 300;//半径
        private readonly double Xoffset = 370;//偏差
        private readonly double Yoffset = 370;//偏差

        /// <summary>
        /// Controls in ring order. Index 0 is always the querying host, then the repliers, then any
        /// placeholders.
        /// </summary>
        List<CtrArpItem> DotList = new List<CtrArpItem>();
        Dictionary<string, CtrArpItem> PointDic = new Dictionary<string, CtrArpItem>();
        public CtrArpHost()
        {
            InitializeComponent();
        }

        public void LoadHostMap(PacketArpItem Arp)
        {
            cvHost.Children.Clear();
            DotList.Clear();
            PointDic.Clear();
            var sw = new CtrSwitch();
            Canvas.SetLeft(sw, Xoffset - 18);
            Canvas.SetTop(sw, Yoffset - 18);
            cvHost.Children.Add(sw);

            DotList.Add(new CtrArpItem() { Address = Arp.Ip + "\r\n" + Arp.Mac, });
            DotList[0].Arp = Arp;

            foreach (var item in Arp.ReplyList)
            {
                var ctr = new CtrArpItem() { Address = item.Value.Ip + "\r\n" + item.Value.Mac };
                ctr.Arp = item.Value;
                DotList.Add(ctr);
            }

            // Pads the ring with dimmed placeholders whose Arp is null. With no replies two are
            // added, with one reply one, and with two or more none, so the ring always has at
            // least three items.
            int actcount = 2;
            for (int i = 0; i < actcount - Arp.ReplyList.Count; i++)
            {
                var ctr = new CtrArpItem() { Address = "局域网主机" + (i + 1).ToString() };
                ctr.elpHost.Source = Properties.Resources.hostpic1.BitmapToBitmapSource();
                ctr.Opacity = 0.3;
                ctr.Arp = null;
                DotList.Add(ctr);
            }

            // Equal angle step per item. With three items it is 2π/3, so Rad gets 0, 120 and 240
            // degrees, and item 0 at angle 0 lands at (670, 370).
            var ang = CircleAngle / DotList.Count;
            for (int i = 0; i < DotList.Count; i++)
            {
                double x = Math.Cos(i * ang) * radius + Xoffset, y = Math.Sin(i * ang) * radius + Yoffset;
                //记录当前角度
                DotList[i].Rad = i * ang * 180 / Math.PI;

                Canvas.SetLeft(DotList[i], x - 50);
                Canvas.SetTop(DotList[i], y - 25);
                //首先确定Point在圆环上的什么位置
                double currx = Math.Cos(i * ang) * (radius * 0.85) + Xoffset, curry = Math.Sin(i * ang) * (radius * 0.85) + Yoffset;
                // CurrPoint and ArrTargPoint are the outer and inner ends of this item's arrows.
                // For item 0 they are (625, 370) and (415, 370).
                DotList[i].CurrPoint = new Point(currx, curry);
                double x2 = Math.Cos(i * ang) * (radius * 0.15) + Xoffset, y2 = Math.Sin(i * ang) * (radius * 0.15) + Yoffset;
                DotList[i].ArrTargPoint = new Point(x2, y2);
            }

            // Items are added before any arrow, so the arrows are drawn above them.
            foreach (var item in DotList)
            {
                cvHost.Children.Add(item);
            }

            for (int i = 0; i < DotList.Count; i++)
            {
                var arrTo = new ArrowLineWithText()
                {
                    StrokeThickness = 1,
                    TextAlignment = TextAlignment.Center,
                    FontSize = 9
                };

                var arrFrom = new ArrowLineWithText()
                {
                    StrokeThickness = 1,
                    TextAlignment = TextAlignment.Center,
                    FontSize = 9
                };

                // Entry 0 is the querying host. Its inward arrow lists the addresses it asked for,
                // and its outward arrow lists the IPs that answered.
                if (i == 0)
                {
                    //请求箭头
                    arrTo.Text = "谁是：" + GetRequestValue(DotList[i].Arp.RequestList);
                    arrTo.Stroke = Brushes.Gray;
                    arrTo.IsTextUp = true;


                    arrFrom.Text = "收到回复：" + GetReplyValue(Arp.ReplyList);
                    arrFrom.Stroke = Brushes.Green;
                    arrFrom.IsTextUp = false;
                }
                else
                {
                    //源头箭头
                    if (DotList[i].Arp != null)
                    {
                        arrTo.Text = "告诉：" + Arp.Ip + ",我是：" + DotList[i].Arp.Ip + "\r\n MAC：" + DotList[i].Arp.Mac;
                        arrTo.Stroke = Brushes.Green;
                        arrTo.IsTextUp = false;
                    }
                    arrFrom.Text = "收到" + Arp.Ip + "的查询请求";
                    arrFrom.Stroke = Brushes.Gray;
                    arrFrom.IsTextUp = true;

                    if (DotList[i].Arp == null)
                    {
                        arrFrom.StrokeDashArray = new DoubleCollection() { 2, 3 };
                    }
                }

                // The two arrows of a pair are shifted 5 units in opposite diagonal directions, so
                // they run side by side instead of overlapping.
                int offset = 5;
                // Both branches make the point with the smaller X the StartPoint. The line whose
                // head then has to sit at its start gets ArrowEnds.Start.
                if (DotList[i].CurrPoint.X > DotList[i].ArrTargPoint.X)
                {
                    arrTo.ArrowEnds = ArrowEnds.Start;
                    arrTo.StartPoint = new Point(DotList[i].ArrTargPoint.X - offset, DotList[i].ArrTargPoint.Y - offset);
                    arrTo.EndPoint = new Point(DotList[i].CurrPoint.X - offset, DotList[i].CurrPoint.Y - offset);

                    arrFrom.StartPoint = new Point(DotList[i].ArrTargPoint.X + offset, DotList[i].ArrTargPoint.Y + offset);
                    arrFrom.EndPoint = new Point(DotList[i].CurrPoint.X + offset, DotList[i].CurrPoint.Y + offset);
                }
                else
                {
                    arrTo.StartPoint = new Point(DotList[i].CurrPoint.X + offset, DotList[i].CurrPoint.Y + offset);
                    arrTo.EndPoint = new Point(DotList[i].ArrTargPoint.X + offset, DotList[i].ArrTargPoint.Y + offset);

                    arrFrom.ArrowEnds = ArrowEnds.Start;
                    arrFrom.StartPoint = new Point(DotList[i].CurrPoint.X - offset, DotList[i].CurrPoint.Y - offset);
                    arrFrom.EndPoint = new Point(DotList[i].ArrTargPoint.X - offset, DotList[i].ArrTargPoint.Y - offset);
                }

                // Placeholders (Arp null) get no inward arrow.
                if (DotList[i].Arp != null)
                {
                    cvHost.Children.Add(arrTo);
                }

                // The host's outward arrow is added only when at least one reply exists; every
                // other entry always gets one.
                if (i > 0 || (i == 0 && Arp.ReplyList.Count > 0))
                {
                    cvHost.Children.Add(arrFrom);
                }
            }
        }

        /// <summary>
        /// Writes one line per address with its request count, stops after three lines and adds an
        /// ellipsis line when a fourth entry exists. An empty dictionary gives an empty string, and
        /// the line order is not guaranteed.
        /// </summary>
        private string GetRequestValue(System.Collections.Concurrent.ConcurrentDictionary<string, int> value)
        {
            StringBuilder sb = new StringBuilder();
            int count = 0;
            foreach (var item in value)
            {
                if (count > 2)
                {
                    sb.AppendLine("…");
                    break;
                }
                sb.AppendLine(item.Key + " 请求次数：" + item.Value);
                count++;
            }
            return sb.ToString();
        }
        /// <summary>
        /// Same three-line cap as GetRequestValue, listing each replier's IP.
        /// </summary>
        public string GetReplyValue(System.Collections.Concurrent.ConcurrentDictionary<string, PacketArpItem> value)
        {
            StringBuilder sb = new StringBuilder();
            int count = 0;
            foreach (var item in value)
            {
                if (count > 2)
                {
                    sb.AppendLine("…");
                    break;
                }
                sb.AppendLine(item.Value.Ip);
                count++;
            }
            return sb.ToString();
        }
    }
}
