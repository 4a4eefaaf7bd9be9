/*
 * Builds the paragraphs that the ping window appends to its log. GetCurrParagraph wraps an
 * ItemPing control that shows one ping result, and AddSegument makes a gray separator line around
 * a message. The three static pack URIs choose the icon for a result.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Ping
{
    /// <summary>
    /// ping的工具类
    /// </summary>
    public class PingTools
    {
        /// <summary>
        /// 右ico
        /// </summary>
        public static Uri IconRight = new Uri(
             "pack://application:,,,/NetAnalyzer.Ping;Component/Images/icon_RIGHT.png"
             , UriKind.Absolute);
        /// <summary>
        /// 警示ico
        /// </summary>
        public static Uri IconWaring = new Uri(
             "pack://application:,,,/NetAnalyzer.Ping;Component/Images/icon_WARN1.png"
             , UriKind.Absolute);

        /// <summary>
        /// 错误Ico
        /// </summary>
        public static Uri IconError = new Uri(
             "pack://application:,,,/NetAnalyzer.Ping;Component/Images/icon_ERROR.png"
             , UriKind.Absolute);

        /// <summary>
        /// 处理Ping事件函数，获取返回值
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static Paragraph GetCurrParagraph(PingCompletedEventArgs e)
        {
            ItemPing item = new ItemPing();
            if (null==e.Reply)
            {
                // When there is no reply, the message comes from e.Error alone; a cancelled request (Stop) has neither.
                item.IconImage.Source = new BitmapImage(IconError);
                // The ?. operator yields null when Error is null, and string.Format renders null
                // as empty, so the line then holds just the label.
                item.txtInfo.Text = string.Format("信息：{0}", e.Error?.Message);
            }
            else
            {
                // Only Success gets the right icon; every other status shows the error icon.
                item.IconImage.Source = e.Reply.Status == IPStatus.Success ? new BitmapImage(IconRight) : new BitmapImage(IconError);
                // The value is capped at 100: a 37 ms round trip sets 37, and 250 ms sets 100.
                item.proBar.Value = e.Reply.RoundtripTime > 100 ? 100 : e.Reply.RoundtripTime;
                item.txtTimeSpan.Text = "[" + e.Reply.RoundtripTime.ToString() + " ms]";
                // Options can be null on a reply, and the TTL then shows as two dashes.
                // Buffer.Length reports the size of the returned payload.
                item.txtInfo.Text = string.Format("地址：{0}    TTL：{1}    数据：{2} bytes    信息：{3}"
                                                    , e.Reply.Address.ToString()
                                                    , e.Reply.Options != null ? e.Reply.Options.Ttl.ToString() : "--"
                                                    , e.Reply.Buffer.Length.ToString()
                                                    , e.Reply.Status.ToString());
            }
            Paragraph paragraph = new Paragraph();
            // A zero margin stacks consecutive results without the default paragraph spacing.
            paragraph.Margin = new Thickness(0);
            paragraph.Inlines.Add(item);
            return paragraph;
        }
        /// <summary>
        /// 添加分断线
        /// </summary>
        /// <param name="msg">添加信息</param>
        /// <returns></returns>
        public static Paragraph AddSegument(string msg)
        {
            Paragraph paragrap = new Paragraph();
            paragrap.FontSize = 12;
            paragrap.Foreground = new SolidColorBrush(Colors.Gray);
            // For example, AddSegument("x") renders "--------- x ---------" in gray at size 12.
            paragrap.Inlines.Add("--------- ");
            paragrap.Inlines.Add(msg);
            paragrap.Inlines.Add(" ---------");
            return paragrap;
        }
    }
}
