/*
 * Writes the protocol tree, raw packets or the packet grid to a file the user picks, and does
 * nothing when the dialog is cancelled. Tree exports flatten the nodes into indented lines with
 * Lines and append a hex dump of the packet bytes. Grid exports first turn the rows into string
 * arrays headed by the column titles, then render them with Csv or Html. PDF output hands that
 * same HTML to Tools.HtmlToPdf. Packet saving delegates to PacketCaptureManager.WritePcap.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using NetAnalyzer.Unitls;
using SharpPcap;

namespace NetAnalyzer.Core
{
    /// <summary>
    /// 导出：分析树（HTML/文本/PDF）、数据包（cp文件）、数据包列表（HTML/CSV/PDF）
    /// </summary>
    public class DataExport
    {
        //选择保存路径，取消返回null
        static string Ask(string filter)
        {
            var dlg = new SaveFileDialog { Filter = filter };
            return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : null;
        }

        public void ConvertToHtml(TreeView tree, byte[] data)
        {
            string path = Ask("HTML文件(*.html)|*.html");
            if (path != null) File.WriteAllText(path, TreeHtml(tree, data), Encoding.UTF8);
        }

        public void PktHeadInfoOutput(TreeView tree, byte[] data)
        {
            string path = Ask("文本文件(*.txt)|*.txt");
            // Text layout: tree lines, one blank line, then the hex dump, with CRLF line ends.
            if (path != null) File.WriteAllText(path, string.Join("\r\n", Lines(tree.Nodes, "")) + "\r\n\r\n" + FormatTools.ConvertToHexText(data), Encoding.UTF8);
        }

        public void ConvertToPdf(TreeView tree, byte[] data)
        {
            string path = Ask("PDF文件(*.pdf)|*.pdf");
            if (path != null) Tools.HtmlToPdf(path, TreeHtml(tree, data));
        }

        public void SavePacket(RawCapture raw) => SaveConnectionPacketList(new List<RawCapture> { raw });

        public void SaveConnectionPacketList(List<RawCapture> list)
        {
            // An empty or null list returns before any dialog is shown.
            if (list == null || list.Count == 0) return;
            string path = Ask(Config.SaveOpenFileFilter);
            // The whole file takes the link-layer type of the first packet.
            if (path != null) PacketCaptureManager.WritePcap(list, path);
        }

        public void GetHtmlPacketList(DataGridViewRowCollection rows)
        {
            string path = Ask("HTML文件(*.html)|*.html");
            if (path != null) File.WriteAllText(path, Html(Rows(rows)), Encoding.UTF8);
        }

        public void GetCSVPacketList(DataGridViewRowCollection rows)
        {
            string path = Ask("CSV文件(*.csv)|*.csv");
            if (path != null) File.WriteAllText(path, Csv(Rows(rows)), Encoding.UTF8);
        }

        public void GetPdfPacketList(DataGridViewRowCollection rows)
        {
            string path = Ask("PDF文件(*.pdf)|*.pdf");
            if (path != null) Tools.HtmlToPdf(path, Html(Rows(rows)), true);
        }

        //表头与各行单元格文本
        static List<string[]> Rows(DataGridViewRowCollection rows)
        {
            // Cells with a null value export as empty strings, so every row keeps its column
            // count.
            var result = rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value?.ToString() ?? "").ToArray()).ToList();
            // The header row is inserted only when data rows exist, so an empty grid produces an
            // empty CSV and an HTML table with no rows.
            if (rows.Count > 0) result.Insert(0, rows[0].DataGridView.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray());
            return result;
        }

        /// <summary>
        /// Each value is quoted and inner quotes are doubled, so a"b becomes "a""b"; each row ends
        /// with CRLF.
        /// </summary>
        internal static string Csv(IEnumerable<string[]> rows) => string.Concat(rows.Select(r => string.Join(",", r.Select(v => "\"" + v.Replace("\"", "\"\"") + "\"")) + "\r\n"));

        internal static string Html(IEnumerable<string[]> rows)
        {
            var sb = new StringBuilder("<html><head><meta charset='utf-8'/><title>NetAnalyzer</title></head><body><table border='1' cellspacing='0'>\r\n");
            // Cell text is HTML-encoded, so characters such as < and & in packet info cannot break
            // the table.
            foreach (string[] r in rows) sb.Append("<tr>" + string.Concat(r.Select(v => "<td>" + WebUtility.HtmlEncode(v) + "</td>")) + "</tr>\r\n");
            return sb.Append("</table></body></html>").ToString();
        }

        /// <summary>
        /// Pre-order walk: each node comes before its children, and each level of depth adds four
        /// spaces of indent.
        /// </summary>
        static IEnumerable<string> Lines(TreeNodeCollection nodes, string indent) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { indent + n.Text }.Concat(Lines(n.Nodes, indent + "    ")));

        /// <summary>
        /// Tree text and hex dump go in two separate pre blocks, each HTML-encoded, so the line
        /// layout is kept as is.
        /// </summary>
        static string TreeHtml(TreeView tree, byte[] data) =>
            "<html><head><meta charset='utf-8'/><title>NetAnalyzer</title></head><body><pre>" + WebUtility.HtmlEncode(string.Join("\r\n", Lines(tree.Nodes, ""))) +
            "</pre><pre>" + WebUtility.HtmlEncode(FormatTools.ConvertToHexText(data)) + "</pre></body></html>";
    }
}
