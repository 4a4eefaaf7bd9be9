/*
 * Turns one captured connection into view content. Segments parses each RawCapture in PacketList,
 * marks its direction against ID and, unless every packet is wanted, drops empty payloads and TCP
 * payloads already covered. The load methods build one paragraph per segment or HTTP message
 * through Block, or one sequence-diagram row per packet, and pass each to ShowPayloadDoc; GetHtml
 * renders the same segments as HTML. ID must be set before any packet parses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using NetAnalyzer.Components;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.Common;
using PacketDotNet;
using SharpPcap;

namespace NetAnalyzer.Core
{
    /// <summary>
    /// 载荷文档：把一个连接（PacketList，ID为第一个包的两端）的数据做成段落交给ShowPayloadDoc显示。
    /// 段落在调用线程上创建，须在UI线程调用。
    /// 本类属于NetAnalyzer.Core命名空间，但放在NetAnalyzer程序集中：它用到NetAnalyzer.Components的控件，
    /// 而NetAnalyzer.Components引用NetAnalyzer.Core。
    /// </summary>
    public class PayloadDoummentBuilder
    {
        /// <summary>
        /// Static, so shared by every builder; each PayloadToolBar that Block creates gets these
        /// together with TxtBoxHost.
        /// </summary>
        public static Window Host;
        public static ConvertFormShow_hex CvrtHex;

        public RichTextBox TxtBoxHost;
        public ShowPayloadHandler ShowPayloadDoc;
        public OptionHandlerStr ShowStatus;
        public System.Windows.Forms.DataGridView grdProtocol;
        /// <summary>
        /// 为真时列出连接中的每个包（含无载荷的包和重传），否则只列出新的载荷
        /// </summary>
        public bool IsPayloadAll;
        public List<RawCapture> PacketList;
        public ConnIDbyIPPort ID;

        /// <summary>
        /// Both are false when ID is null, since the null-conditional then gives null, which never
        /// equals the string.
        /// </summary>
        public bool IsTcp => ID?.Protocol == "TCP";
        public bool IsUdp => ID?.Protocol == "UDP";

        //连接中的一个包；IsSame：发送方为ID的源端（连接的第一个包的发送方）
        class Segment { public RawCapture Raw; public TransportPacket T; public string SrcIP; public bool IsSame; public byte[] Data; public string Head; }

        static readonly byte[] CrLf = { 13, 10 }, CrLf2 = { 13, 10, 13, 10 };

        List<Segment> Segments(bool all)
        {
            var list = new List<Segment>();
            var seen = new Dictionary<bool, uint>();   //每个方向已列出载荷的末尾序号，用于跳过重传
            foreach (var raw in PacketList ?? new List<RawCapture>())
            {
                var p = PacketCaptureManager.Parse(raw);
                var ip = p?.Extract<IPPacket>();
                var t = p?.Extract<TransportPacket>();
                if (ip == null || t == null) continue;
                // Falls back to the payload packet's bytes, then to an empty array, so Data is
                // never null.
                var s = new Segment { Raw = raw, T = t, SrcIP = ip.SourceAddress.ToString(), Data = t.PayloadData ?? t.PayloadPacket?.Bytes ?? new byte[0] };
                // Counts as the first sender only when both the address and the source port match
                // ID's source end.
                s.IsSame = s.SrcIP == ID.SrcIP && t.SourcePort == ID.SrcPort;
                if (!all)
                {
                    if (s.Data.Length == 0) continue;
                    if (t is TcpPacket tcp)
                    {
                        uint end = tcp.SequenceNumber + (uint)s.Data.Length;
                        // The uint difference is read as int so the test still holds across
                        // sequence wrap-around. Example: Seq=1000 with 100 bytes sets 1100; a
                        // retransmission with the same numbers gives 0 and is skipped; Seq=1100
                        // with 50 bytes gives 50 and is listed.
                        if (seen.TryGetValue(s.IsSame, out uint last) && (int)(end - last) <= 0) continue;
                        seen[s.IsSame] = end;
                    }
                }
                s.Head = string.Format("{0}:{1} → {2}:{3}  {4:yyyy-MM-dd HH:mm:ss.ffffff}  {5}字节", s.SrcIP, t.SourcePort, ip.DestinationAddress, t.DestinationPort, raw.Timeval.Date.ToLocalTime(), s.Data.Length);
                list.Add(s);
            }
            return list;
        }

        /// <summary>
        /// 一个数据块：工具栏、主机信息（可选）、文本（text为null时显示data的十六进制）
        /// </summary>
        Paragraph Block(bool isSame, string head, byte[] data, string text)
        {
            Color color = isSame ? Colors.DeepSkyBlue : Colors.LimeGreen;
            var p = new Paragraph { Margin = new Thickness(0, 4, 0, 4) };
            // Empty data gets no toolbar, so the TextRun hookup below finds no container and is
            // skipped.
            if (data.Length > 0)
            {
                p.Inlines.Add(new InlineUIContainer(new PayloadToolBar { Host = Host, TextHost = TxtBoxHost, HostParagraph = p, RawData = data, CvrtHex = CvrtHex }));
            }
            if (head != null) p.Inlines.Add(new Run(head + "\r\n") { Foreground = Brushes.Gray });
            if (text == null)
            {
                ToDocumentDataArry(p, data, color);
            }
            else
            {
                var run = new Run(text) { Foreground = new SolidColorBrush(color) };
                p.Inlines.Add(run);
                // Hands the toolbar the run that shows the decoded text; the cast holds because a
                // container first in the paragraph can only be the toolbar added above.
                if (p.Inlines.FirstInline is InlineUIContainer c) ((PayloadToolBar)c.Child).TextRun = run;
            }
            return p;
        }

        /// <summary>
        /// 字节数组以十六进制行追加到段落
        /// </summary>
        public static void ToDocumentDataArry(Paragraph p, byte[] data, Color color)
        {
            p.Inlines.Add(new Run("\r\n" + FormatTools.RawDataFormat(data)) { Foreground = new SolidColorBrush(color) });
        }

        /// <summary>
        /// TCP流：loadRaw为真时显示每个包的全部字节（各层），否则为按当前编码解出的载荷
        /// </summary>
        public void loadTcpDocument(bool loadRaw)
        {
            foreach (var s in Segments(IsPayloadAll))
            {
                // Raw mode passes the whole frame and null text, which makes Block render hex;
                // otherwise the payload is decoded with the configured encoding.
                ShowPayloadDoc(Block(s.IsSame, Config.Common.IsShowPayloadHost ? s.Head : null, loadRaw ? s.Raw.Data : s.Data,
                    loadRaw ? null : Config.Common.EnCode.GetString(s.Data)));
            }
        }

        public void loadUdpDocument(bool loadRaw)
        {
            loadTcpDocument(loadRaw);
        }

        /// <summary>
        /// HTTP：同方向相连的载荷合为一条消息，正文按Transfer-Encoding: chunked和Content-Encoding: gzip还原
        /// </summary>
        public void LoadHttpDocment()
        {
            // Joins consecutive payloads from one direction into one message; the merged message
            // keeps the first segment's Head, byte count included.
            var msgs = new List<Segment>();
            foreach (var s in Segments(false))
            {
                var last = msgs.LastOrDefault();
                if (last != null && last.IsSame == s.IsSame) last.Data = last.Data.Concat(s.Data).ToArray();
                else msgs.Add(s);
            }
            foreach (var m in msgs)
            {
                // Example: 'GET / HTTP/1.1\r\nHost: a\r\n\r\nxyz' splits at the first blank line,
                // and the body 'xyz' starts 4 bytes past it. With no blank line the whole message
                // is head and the body is empty.
                int split = DataRecognition.IndexOf(m.Data, CrLf2, 0);
                string head = Encoding.ASCII.GetString(m.Data, 0, split < 0 ? m.Data.Length : split);
                byte[] body = split < 0 ? new byte[0] : m.Data.Skip(split + 4).ToArray();
                RegexOptions o = RegexOptions.IgnoreCase | RegexOptions.Multiline;
                if (Regex.IsMatch(head, @"^Transfer-Encoding:\s*chunked", o)) body = Dechunk(body);
                // Dechunking comes first because chunked framing wraps the compressed bytes; a
                // null from UnGzip keeps the body as it was.
                if (Regex.IsMatch(head, @"^Content-Encoding:\s*gzip", o)) body = GzipHelper.UnGzip(body) ?? body;
                // These media types are not decoded; the text only gives their size, while the
                // body bytes still go to the toolbar.
                string text = Regex.IsMatch(head, @"^Content-Type:\s*(image|audio|video|application/(octet-stream|zip|pdf))", o)
                    ? string.Format("[{0}字节二进制正文，可在工具栏中保存]", body.Length) : Config.Common.EnCode.GetString(body);
                ShowPayloadDoc(Block(m.IsSame, Config.Common.IsShowPayloadHost ? m.Head : null, body, head + "\r\n\r\n" + text));
            }
        }

        /// <summary>
        /// Example: '3\r\nabc\r\n0\r\n\r\n' reads size 3 (CRLF at e=1), copies 'abc', moves i to
        /// 1+2+3+2=8, then size 0 stops. Text after ';' is ignored; an unparsable size or no
        /// further CRLF ends the loop.
        /// </summary>
        static byte[] Dechunk(byte[] b)
        {
            var o = new List<byte>();
            int i = 0, n;
            for (int e; (e = DataRecognition.IndexOf(b, CrLf, i)) >= 0; i = e + 2 + n + 2)
            {
                if (!int.TryParse(Encoding.ASCII.GetString(b, i, e - i).Split(';')[0].Trim(), NumberStyles.HexNumber, null, out n) || n == 0) break;
                o.AddRange(b.Skip(e + 2).Take(n));
            }
            return o.ToArray();
        }

        /// <summary>
        /// 时序图：每个包一行（CtrSeqItem），TCP序列号与本方向期望值不符时标为LENERROR
        /// </summary>
        public void LoadTcpSeqlist()
        {
            var next = new Dictionary<bool, uint>();
            var win = new Dictionary<bool, int>();
            DateTime? prev = null;
            foreach (var s in Segments(true))
            {
                DateTime time = s.Raw.Timeval.Date.ToLocalTime();
                var d = new SeqItemData { IsSame = s.IsSame, Length = s.Data.Length, IP = s.SrcIP, Port = s.T.SourcePort, TimeStamp = time, KeepTime = prev == null ? TimeSpan.Zero : time - prev.Value };
                prev = time;
                if (s.T is TcpPacket t)
                {
                    d.ProType = ProtocolType.Tcp;
                    d.TcpFlag = PacketCaptureManager.TcpFlags(t);
                    d.Content = string.Format("{0} Seq={1} Ack={2} Len={3}", d.TcpFlag, t.SequenceNumber, t.AcknowledgmentNumber, s.Data.Length);
                    // The first TCP packet in each direction only sets the expectation; any
                    // mismatch after that, gap or repeat, is marked.
                    if (next.TryGetValue(s.IsSame, out uint expect) && expect != t.SequenceNumber)
                    {
                        d.TcpSeqType = TcpSeqType.LENERROR;
                        d.TcpErrorMessage = string.Format("期望序列号{0}，实际为{1}", expect, t.SequenceNumber);
                    }
                    // SYN and FIN count as one byte: SYN Seq=100 with no payload expects 101, then
                    // Seq=101 with 50 bytes expects 151.
                    next[s.IsSame] = t.SequenceNumber + (uint)s.Data.Length + (t.Synchronize || t.Finished ? 1u : 0u);
                    d.TcpWinSize = t.WindowSize;
                    // Stays -1 until the other side has sent a TCP packet.
                    d.TcpOppositeWinSize = win.TryGetValue(!s.IsSame, out int w) ? w : -1;
                    win[s.IsSame] = t.WindowSize;
                }
                else
                {
                    d.ProType = ProtocolType.Udp;
                    d.Content = "UDP Len=" + s.Data.Length;
                }
                var item = new CtrSeqItem();
                item.AddArrow(d);
                ShowPayloadDoc(new Paragraph(new InlineUIContainer(item)));
            }
        }

        /// <summary>
        /// 连接载荷的HTML（导出PDF用），withHost为真时每块前加主机信息
        /// </summary>
        public string GetHtml(bool withHost)
        {
            // Uses the same filter as the text view but always decodes the payload as text;
            // HtmlEncode keeps payload and header text from being read as markup.
            var sb = new StringBuilder("<!DOCTYPE html><html><head><meta charset='utf-8'></head><body style='font-family:consolas'>");
            foreach (var s in Segments(IsPayloadAll))
            {
                sb.AppendFormat("<div style='color:{0}'>", s.IsSame ? "#00BFFF" : "#32CD32");
                if (withHost) sb.AppendFormat("<p style='color:gray'>{0}</p>", WebUtility.HtmlEncode(s.Head));
                sb.AppendFormat("<pre style='white-space:pre-wrap'>{0}</pre></div>", WebUtility.HtmlEncode(Config.Common.EnCode.GetString(s.Data)));
            }
            return sb.Append("</body></html>").ToString();
        }
    }
}
