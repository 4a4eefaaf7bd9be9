/*
 * Renders one packet of a conversation sequence diagram. The constructor colours the four state
 * labels from the theme, and AddArrow fills the control from a SeqItemData in a single pass.
 * IsSame sets the arrow's slope, its colour and alignment, and which side's labels get TCP state
 * names. UDP items stop after the arrow; TCP items also get state text from the flag, an error
 * warning and window sizes. Each call appends another arrow to ArrContains.
 */
using NetAnalyzer.Core;
using NetAnalyzer.Unitls.Arrows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using NetAnalyzer.Unitls;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// CtrSeqItem.xaml 的交互逻辑
    /// </summary>
    public partial class CtrSeqItem : UserControl
    {
        public CtrSeqItem()
        {
            InitializeComponent();
            labPoint1.Foreground = labPoint2.Foreground = labPoint3.Foreground = labPoint4.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
        }
        #region properity
        /// <summary>
        /// IP地址和端口
        /// </summary>
        public string IPAddress { get => labIPAddress.Content as string; set => labIPAddress.Content = value; }
        
        #endregion
        #region 方法
        /// <summary>
        /// 给控件添加箭头
        /// </summary>
        public void AddArrow(SeqItemData seqItemData)
        {
            // IsSame chooses deep sky blue and left alignment for one direction, and green with
            // right alignment for the other; the same brush later strokes the arrow.
            Brush color = seqItemData.IsSame ? new SolidColorBrush(Colors.DeepSkyBlue) : new SolidColorBrush(Colors.Green);
            spanel.HorizontalAlignment = seqItemData.IsSame ? HorizontalAlignment.Left : HorizontalAlignment.Right;
            labIPAddress.Foreground = color;
            // Lengths above 2000 are clamped, so 3500 shows as 2000 and 800 stays 800.
            prgBarSize.Value = seqItemData.Length > 2000 ? 2000 : seqItemData.Length;
            IPAddress = string.Format("{0}:{1}", seqItemData.IP, seqItemData.Port);
            txtTimeStep.Text = seqItemData.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.ffffff");

            ArrowLineWithText arrow = new ArrowLineWithText();
            arrow.StrokeThickness = 3;
            arrow.IsTextUp = true;
            // Both branches span x 10 to 490. With IsSame the arrow runs downward from (10,10) to
            // (490,50) with the default head. Otherwise it rises from (10,50) to (490,10) with the
            // head at the start, so it points back to the left.
            if (seqItemData.IsSame)
            {
                arrow.StartPoint = new Point(10, 10);
                arrow.EndPoint = new Point(490, 50);
            }
            else
            {
                arrow.ArrowEnds = Unitls.Arrows.ArrowEnds.Start;
                arrow.StartPoint = new Point(10, 50);
                arrow.EndPoint = new Point(490, 10);
            }
            arrow.Text = seqItemData.Content;
            arrow.TextAlignment = TextAlignment.Center;
            arrow.Stroke = color;
            ArrContains.Children.Add(arrow);

            // UDP packets return here, so the state labels, warning, window text and keep time
            // keep whatever they already show.
            if (seqItemData.ProType == ProtocolType.Udp)
                return;
            
            // Spaces are stripped before matching, so a flag such as "ACK SYN" matches the
            // "ACKSYN" case; any other combination falls to default and leaves the labels
            // unchanged.
            switch (seqItemData.TcpFlag.Replace(" ", ""))
            {
                case "SYN":
                    // When IsSame is true, labPoint1 and labPoint4 receive the two end states;
                    // otherwise labPoint3 and labPoint2 do, mirroring the arrow direction.
                    if (seqItemData.IsSame)
                    {
                        labPoint1.Text = "SYN_SENT";
                        labPoint4.Text = "SYN_RCVD";
                    }
                    else
                    {
                        labPoint3.Text = "SYN_SENT";
                        labPoint2.Text = "SYN_RCVD";
                    }
                    break;
                case "ACKSYN":
                case "ACK":
                    if (seqItemData.IsSame)
                        labPoint4.Text = "ESTABLSSHED";
                    else
                        labPoint2.Text = "ESTABLSSHED";
                    break;
                case "FIN":
                case "ACKFIN":
                    if (seqItemData.IsSame)
                    {
                        labPoint1.Text = "FIN_WAIT";
                        labPoint4.Text = "CLOSE_WAIT";
                    }
                    else
                    {
                        labPoint3.Text = "FIN_WAIT";
                        labPoint2.Text = "CLOSE_WAIT";
                    }
                    break;
                case "RST":
                    if (seqItemData.IsSame)
                        labPoint1.Text = "CLOSED";
                    else
                        labPoint3.Text = "CLOSED";
                    break;
                default:
                    break;
            }
            // The warning icon and the dimmed background appear only for LENERROR, but the tooltip
            // text, including TcpErrorMessage, is assigned in every TCP case.
            imgWaring.Visibility = seqItemData.TcpSeqType == TcpSeqType.LENERROR ? Visibility.Visible : Visibility.Collapsed;
            imgWaring.ToolTip = "序列号确认存在错误，可能产生了如下问题：\r\n 1.因为滑动窗口限制，未对对端传入的数据进行全部确认。\r\n 2.对端数据包存在异常。\r\n 3.当前数据包存在异常。" +
                                $"\r\n信息：{ seqItemData.TcpErrorMessage}";
            if (seqItemData.TcpSeqType == TcpSeqType.LENERROR)
            {
                Background = new SolidColorBrush(Color.FromArgb(48, 80, 80, 80));
            }
            // A window size of -1 is shown as "--", and the error line stays empty when
            // TcpErrorMessage is null or empty.
            txtContent.Text = string.Format("对端窗口：{0}  当前窗口：{1}\r\n{2}",
                seqItemData.TcpOppositeWinSize.ToString().Replace("-1", "--"), seqItemData.TcpWinSize.ToString().Replace("-1", "--"),
                string.IsNullOrEmpty(seqItemData.TcpErrorMessage) ? "" : $"错误说明：{seqItemData.TcpErrorMessage}");
            txt_KeepTime.Text = seqItemData.KeepTime.ToString();
        }
        #endregion
    }
}
