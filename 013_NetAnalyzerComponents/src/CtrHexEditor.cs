/*
 * Shows packet bytes in a read-only hex view and appends decoded readings of selected bytes to a
 * rich-text panel below it. Each public Pop method builds a three-part message: a raw-bytes
 * header, a dimmed remainder, and the decoded value. It passes the message to PopInfo, which opens
 * the panel, appends one paragraph and scrolls to the end. The decoders cover integers of several
 * widths, IPv4 addresses with their location, encoded text, binary digits and a MangoScript trace
 * tree. ChangeTheme recolors both the hosted hex control and the output panel from the current
 * theme.
 */
using MangoScriptLib;
using FormatTools = NetAnalyzer.Unitls.FormatTools;
using NetAnalyzer.Unitls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media;


namespace NetAnalyzer.Components
{
    /// <summary>
    /// CtrHexEditor.xaml 的交互逻辑
    /// </summary>
    public partial class CtrHexEditor : UserControl
    {
        /// <summary>
        /// Hosted Windows Forms hex control; it sits inside the HexEditor element, so its colors
        /// and font take System.Drawing values, not WPF brushes.
        /// </summary>
        public NetAnalyzer.Unitls.HexEditor hexCore = new NetAnalyzer.Unitls.HexEditor();

        /// <summary>
        /// Brush for the middle part of each message: the bytes that the decoded value does not
        /// cover.
        /// </summary>
        private SolidColorBrush DisableColor = new SolidColorBrush(Colors.SkyBlue);

        /// <summary>
        /// Control characters (NUL, bell, backspace, form feed, tab, vertical tab) that PopString
        /// turns into dots before showing decoded text.
        /// </summary>
        private static char[] replaceCharArry = new char[] { '\0', '\a', '\b', '\f', '\t', '\v' };

        public CtrHexEditor()
        {
            InitializeComponent();

            // The control fills the host element and is set read-only, so it only shows data.
            this.hexCore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hexCore.ReadOnly = true;
            this.hexCore.Font = new System.Drawing.Font("consolas", 10);

            // Attaching the control as the host's child is what makes it visible in the WPF
            // layout.
            HexEditor.Child = this.hexCore;
        }
        /// <summary>
        /// 显示自定义窗体
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowCtrConvert(bool isShow)
        {
            // Grid row 2 holds the output panel; a height of 0 leaves no space for it, and 200
            // gives it a fixed height.
            slp.Visibility = isShow ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            grdHex.RowDefinitions[2].Height = new System.Windows.GridLength(isShow ? 200 : 0);

        }
        /// <summary>
        /// 设置主题
        /// </summary>
        public void ChangeTheme()
        {
            // The Windows Forms control needs System.Drawing colors, so theme colors go through
            // ConvertTools.ColorConvert; the WPF controls below take brushes directly.
            this.hexCore.BackColor = ConvertTools.ColorConvert(Config.Theme.General_Background);
            this.hexCore.ForeColor = ConvertTools.ColorConvert(Config.Theme.Header_ForeGround);

            this.txtOutput.Background = new SolidColorBrush(Config.Theme.General_Background);
            this.txtOutput.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);

            this.slp.Background = new System.Windows.Media.SolidColorBrush(Config.Theme.BorderColor);
        }
        /// <summary>
        /// 显示数据
        /// </summary>
        /// <param name="data"></param>
        private void PopInfo(string[] data)
        {
            // Requires a three-element array: [0] bold header, [1] dimmed text followed by a line
            // break, [2] bold result. Each call appends a paragraph and a dashed separator;
            // earlier output is kept.
            ShowCtrConvert(true);

            System.Windows.Documents.Paragraph p = new System.Windows.Documents.Paragraph();

            System.Windows.Documents.Run codeRun = new System.Windows.Documents.Run(data[0]);
            codeRun.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
            codeRun.FontWeight = System.Windows.FontWeights.Bold;

            System.Windows.Documents.Run byteRun = new System.Windows.Documents.Run(data[1] + Environment.NewLine);
            byteRun.Foreground = DisableColor;

            System.Windows.Documents.Run analysRun = new System.Windows.Documents.Run(data[2]);
            analysRun.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
            analysRun.FontWeight = System.Windows.FontWeights.Bold;

            p.Inlines.Add(codeRun);
            p.Inlines.Add(byteRun);
            p.Inlines.Add(analysRun);
            p.Inlines.Add("\r\n----------------------------\r\n\r\n");

            txtOutput.Document.Blocks.Add(p);

            //滚动到最后面
            txtOutput.ScrollToEnd();
        }
        /// <summary>
        /// 显示数据,将数据转换成数字的方式进行显示
        /// </summary>
        /// <param name="data"></param>
        public void PopInfoNumbic(byte[] data, bool isUnSingle, bool isAntitone, string msg = "")
        {
            // Width is chosen by length: 1 byte gives a byte, 2–3 give 16-bit, 4–7 give 32-bit,
            // and 8 or more (and also 0) give 64-bit. Only the first N bytes are decoded, and the
            // rest go to the dimmed part.
            string[] msgData = new string[3];

            try
            {
                switch (data.Length)
                {
                    case 1:
                        // A single byte is always read as unsigned, so isUnSingle and isAntitone
                        // have no effect here.
                        msgData[0] = data.RawDataFormat();
                        msgData[1] = "";
                        msgData[2] = data[0].ToString();
                        break;
                    case 2:
                    case 3:

                        GetSubstring(ref msgData, data, 2);
                        // BitConverter uses machine byte order. For bytes {01 02} on a
                        // little-endian machine, the unsigned result is 513 without reversal and
                        // 258 with it.
                        if (isAntitone)
                        {
                            byte[] reverseData = data.Take(2).Reverse().ToArray();
                            msgData[2] = isUnSingle ? (BitConverter.ToUInt16(reverseData, 0)).ToString() : (BitConverter.ToInt16(reverseData, 0)).ToString();
                        }
                        else
                        {
                            msgData[2] = isUnSingle ? (BitConverter.ToUInt16(data, 0)).ToString() : (BitConverter.ToInt16(data, 0)).ToString();
                        }
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        GetSubstring(ref msgData, data, 4);
                        if (isAntitone)
                        {
                            byte[] reverseData = data.Take(4).Reverse().ToArray();
                            msgData[2] = isUnSingle ? (BitConverter.ToUInt32(reverseData, 0)).ToString() : (BitConverter.ToInt32(reverseData, 0)).ToString();
                        }
                        else
                        {
                            msgData[2] = isUnSingle ? (BitConverter.ToUInt32(data, 0)).ToString() : (BitConverter.ToInt32(data, 0)).ToString();
                        }
                        break;
                    default:
                        GetSubstring(ref msgData, data, 8); 
                        if (isAntitone)
                        {
                            byte[] reverseData = data.Take(8).Reverse().ToArray();
                            msgData[2] = isUnSingle ? (BitConverter.ToUInt64(reverseData, 0)).ToString() : (BitConverter.ToInt64(reverseData, 0)).ToString();
                        }
                        else
                        {
                            msgData[2] = isUnSingle ? (BitConverter.ToUInt64(data, 0)).ToString() : (BitConverter.ToInt64(data, 0)).ToString();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                msgData[2] = "转换错误";
                msg = ex.Message;
            }
            // A caller note or error text is added after the value, separated by "  --  ".
            if (!string.IsNullOrEmpty(msg)) msgData[2] = string.Format("{0}  --  {1}", msgData[2], msg);
            PopInfo(msgData);
        }
        /// <summary>
        /// ip地址相关的信息
        /// </summary>
        /// <param name="data"></param>
        public void PopIPAddress(byte[] data)
        {
            // Fewer than four bytes cannot form an address, so nothing is shown at all.
            if (data.Length < 4) return;
            string[] msgData = new string[3];
            // The first four bytes go in the header, and any extra bytes are shown dimmed.
            GetSubstring(ref msgData, data, 4);
            string ipAddress = data.getIPv4Address(0);
            // The location lookup is given the dotted address text, and its result is shown in
            // brackets after the address.
            msgData[2] = ipAddress + "  [" + FormatTools.GetIPLoaction(ipAddress) + "]";
            PopInfo(msgData);
        }
        /// <summary>
        /// 处理字符串形
        /// </summary>
        /// <param name="data"></param>
        public void PopString(byte[] data)
        {
            string[] msgData = new string[3];
            msgData[0] = data.RawDataFormat();
            msgData[1] = string.Empty;
            // Decodes the whole array with the configured encoding, then replaces the listed
            // control characters with dots.
            string str = Config.Common.EnCode.GetString(data);
            foreach (char c in replaceCharArry)
            {
                str = str.Replace(c, '.');
            }
            msgData[2] = str;
            PopInfo(msgData);
        }
        /// <summary>
        /// 二进制字符串
        /// </summary>
        public void PopBinString(byte[] data)
        {
            string[] msgData = new string[3];
            msgData[0] = data.RawDataFormat();
            msgData[1] = string.Empty;

            StringBuilder sb = new StringBuilder();
            foreach (var b in data)
            {
                // Each byte becomes eight binary digits plus a space; for example, 5 becomes
                // "00000101 ".
                sb.Append(string.Format("{0} ", System.Convert.ToString(b, 2).PadLeft(8, '0')));
            }

            msgData[2] = sb.ToString();
            PopInfo(msgData);
        }
        /// <summary>
        /// 脚本代码
        /// </summary>
        public void PopCodeTree(byte[] data, string filePath)
        {
            string[] msgData = new string[3];
            // Here the header holds a title, and all raw bytes go in the dimmed part.
            msgData[0] = "MangoScript代码\r\n";
            msgData[1] = data.RawDataFormat();

            TraceManager traceManager = new TraceManager();

            StringBuilder sbr = new StringBuilder();
            try
            {
                // Loads the script from filePath, then runs it over data to build a trace tree. A
                // null assembly and any exception are both reported as text in place of the tree.
                ScriptAssem assem = traceManager.AssemCodeByFile(filePath);
                if (assem == null)
                {
                    sbr.AppendLine("解析数据为空……");
                }
                else
                {
                    TraceNode root = traceManager.Analyse(data, assem);
                    // The root node's text is added to the title and also starts the tree listing.
                    // Its children start at an indent of 4.
                    msgData[0] = "MangoScript代码" + root.Text + "\r\n";
                    sbr.AppendLine(root.Text);
                    GetNodes(root.SubNodes, sbr, 4);
                }
            }
            catch (Exception ex)
            {
                sbr.Append(ex.Message);
            }

            msgData[2] = sbr.ToString();
            PopInfo(msgData);
        }

        /// <summary>
        /// Writes each node as "|_" + text, indented by offset spaces, and recurses into its
        /// children with 4 more spaces. A grandchild of the root is therefore indented by 8.
        /// </summary>
        private void GetNodes(List<TraceNode> nodes, StringBuilder sbr, int offset)
        {
            foreach (var node in nodes)
            {
                sbr.AppendLine("".PadLeft(offset, ' ') + "|_" + node.Text);
                if (node.SubNodes.Count > 0)
                {
                    GetNodes(node.SubNodes, sbr, offset + 4);
                }
            }
        }

        /// <summary>
        /// 字符串
        /// </summary>
        /// <param name="StrArry"></param>
        /// <param name="data"></param>
        /// <param name="count"></param>
        private void GetSubstring(ref string[] StrArry, byte[] data, int count)
        {
            // Splits the formatted bytes at count * 3 characters, taking three characters per
            // byte. With count 4, characters 0–11 become the header and the rest the remainder.
            string srcStr = data.RawDataFormat();
            StrArry[0] = srcStr.Substring(0, count * 3);
            StrArry[1] = srcStr.Substring(count * 3);
        }
    }
}
