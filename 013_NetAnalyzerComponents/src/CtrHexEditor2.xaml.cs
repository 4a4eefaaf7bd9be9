/*
 * Shows the results of converting selected bytes in an output pane. Each Pop method formats the
 * bytes one way into a three-slot string array and hands it to PopInfo: as an integer, an IPv4
 * address, text, binary, gzip, ungzip, or a script-driven trace tree. PopInfo opens the pane
 * through ShowCtrConvert, appends one paragraph and scrolls to the end. GetSubstring splits the
 * formatted bytes into the part that was converted and the part left over. ChangeTheme restyles
 * hexCore, txtOutput and slp with the current theme colours.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using NetAnalyzer.Unitls;
using static NetAnalyzer.Unitls.Config;
using MangoScriptLib;
using FormatTools = NetAnalyzer.Unitls.FormatTools;
using System.Text;
using NetAnalyzer.Components.EvalRun;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// CtrHexEditor.xaml 的交互逻辑
    /// </summary>
    public partial class CtrHexEditor2 : UserControl
    {
        /// <summary>
        /// Brush for the middle run in PopInfo, which holds the bytes left over after a conversion.
        /// </summary>
        SolidColorBrush DisableColor = new SolidColorBrush(Colors.SkyBlue);
        public CtrHexEditor2()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it sets colours on hexCore, txtOutput and
            // slp, which exist only once the markup is loaded.
            ChangeTheme();
        }
        /// <summary>
        /// 控制进制转换提示显示
        /// </summary>
        public void ShowCtrConvert(bool isShow)
        {
            // Hidden keeps slp in the layout, so rows 1 and 2 are also set to zero height to free
            // their space; when shown they get heights of 4 and 200 units.
            slp.Visibility = isShow ? Visibility.Visible : Visibility.Hidden;
            grdHex.RowDefinitions[1].Height = new GridLength(isShow ? 4 : 0);
            grdHex.RowDefinitions[2].Height = new GridLength(isShow ? 200 : 0);
        }
        /// <summary>
        /// 改变主题
        /// </summary>
        public void ChangeTheme()
        {
            hexCore.ChangeTheme();
            txtOutput.Background = new SolidColorBrush(Config.Theme.General_Background);
            txtOutput.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            slp.Background = new SolidColorBrush(Config.Theme.BorderColor);
        }
        /// <summary>
        /// 输出窗口添加提示信息
        /// </summary>
        /// <param name="data"></param>
        private void PopInfo(string[] data)
        {
            // The pane is shown first so the appended result is visible. data must hold at least
            // three strings: index 0 is the bold head, 1 the sky-blue tail ending with a line
            // break, 2 the bold result.
            ShowCtrConvert(true);
            Paragraph p = new Paragraph();
            Run r1 = new Run(data[0]);
            r1.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
            r1.FontWeight = FontWeights.Bold;
            Run r2 = new Run(data[1] + Environment.NewLine);
            r2.Foreground = DisableColor;
            Run r3 = new Run(data[2]);
            r3.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
            r3.FontWeight = FontWeights.Bold;
            p.Inlines.Add(r1);
            p.Inlines.Add(r2);
            p.Inlines.Add(r3);
            // Separator and blank line between successive results; earlier paragraphs are kept, so
            // the pane accumulates conversions.
            p.Inlines.Add("\r\n----------------------------\r\n\r\n");
            txtOutput.Document.Blocks.Add(p);
            txtOutput.ScrollToEnd();
        }
        //替换char
        static char[] replaceCharArry = { '\0', '\a', '\b', (char)0x0C, '\t', (char)0x0B };
        /// <summary>
        /// 输出byte整形数据
        /// </summary>
        /// <param name="data"></param>
        public void PopInfoNumbic(byte[] data, bool isUnSingle, bool isAntitone, String msg = "")
        {
            // Slot 0 gets the bytes actually converted, slot 1 the leftover ones, slot 2 the
            // number.
            String[] strArry = new string[3];
            try
            {
                // The width follows the length: 1 byte is shown as is, 2–3 bytes read 16 bits, 4–7
                // read 32 bits, 8 or more read 64 bits. Only the first 2, 4 or 8 bytes are used;
                // for 3 bytes 0A 0B 0C the value comes from 0A 0B, and GetSubstring puts the rest
                // in slot 1.
                switch (data.Length)
                {
                    case 1:
                        strArry[0] = FormatTools.RawDataFormat(data);
                        strArry[1] = "";
                        // A single byte is shown unsigned (0–255); isUnSingle and isAntitone have
                        // no effect here.
                        strArry[2] = data[0].ToString();
                        break;
                    case 2:
                    case 3:
                        GetSubstring(ref strArry, data, 2);
                        // BitConverter reads in the machine's byte order; on a little-endian
                        // machine bytes 01 02 give 513 unreversed and 258 reversed. isUnSingle
                        // picks unsigned, so FF FF reads as 65535 instead of -1.
                        if (isAntitone)//逆序
                        {
                            var data2 = data.Take(2).Reverse().ToArray();
                            strArry[2] = isUnSingle ?
                                BitConverter.ToUInt16(data2, 0).ToString() :
                                BitConverter.ToInt16(data2, 0).ToString();
                        }
                        else
                        {
                            strArry[2] = isUnSingle ?
                                BitConverter.ToUInt16(data, 0).ToString() :
                                BitConverter.ToInt16(data, 0).ToString();
                        }
                        break;
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        GetSubstring(ref strArry, data, 4);
                        if (isAntitone)//逆序
                        {
                            var data2 = data.Take(4).Reverse().ToArray();
                            strArry[2] = isUnSingle ?
                                BitConverter.ToUInt32(data2, 0).ToString() :
                                BitConverter.ToInt32(data2, 0).ToString();
                        }
                        else
                        {
                            strArry[2] = isUnSingle ?
                                BitConverter.ToUInt32(data, 0).ToString() :
                                BitConverter.ToInt32(data, 0).ToString();
                        }
                        break;
                    // Any other length, including 0, lands here; with fewer than 8 bytes the split
                    // or the 64-bit read throws, and the catch below reports it.
                    default:
                        GetSubstring(ref strArry, data, 8);
                        if (isAntitone)//逆序
                        {
                            var data2 = data.Take(8).Reverse().ToArray();
                            strArry[2] = isUnSingle ?
                                BitConverter.ToUInt64(data2, 0).ToString() :
                                BitConverter.ToInt64(data2, 0).ToString();
                        }
                        else
                        {
                            strArry[2] = isUnSingle ?
                                BitConverter.ToUInt64(data, 0).ToString() :
                                BitConverter.ToInt64(data, 0).ToString();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception text replaces any caller message and is appended below.
                strArry[2] = "转换错误";
                msg = ex.Message;
            }
            // Example: value 513 with msg "len" becomes "513  --  len".
            if (!string.IsNullOrEmpty(msg))
                strArry[2] = string.Format("{0}  --  {1}", strArry[2], msg);
            PopInfo(strArry);
        }
        /// <summary>
        /// 输出IP地址
        /// </summary>
        /// <param name="data"></param>
        public void PopIPAddress(byte[] data)
        {
            // Fewer than four bytes produce no output at all; the address is read from offset 0
            // and the bytes after the first four go to slot 1.
            if (data.Length < 4) return;
            String[] strArry = new string[3];
            GetSubstring(ref strArry, data, 4);
            var ip = FormatTools.getIPv4Address(data, 0);
            // The location lookup result is appended in brackets after the address text.
            strArry[2] = ip + "  [" + FormatTools.GetIPLoaction(ip) + "]";
            PopInfo(strArry);
        }
        /// <summary>
        /// 输出string信息
        /// </summary>
        /// <param name="data"></param>
        public void PopString(byte[] data)
        {
            String[] strArry = new string[3];
            strArry[0] = FormatTools.RawDataFormat(data);
            strArry[1] = string.Empty;
            // Decoded with the configured encoding; null, bell, backspace, form feed, tab and
            // vertical tab are shown as '.', while line feeds and carriage returns pass through
            // unchanged.
            var cstr = Config.Common.EnCode.GetString(data);
            foreach (var c in replaceCharArry)
            {
                cstr = cstr.Replace(c, '.');
            }
            strArry[2] = cstr;
            PopInfo(strArry);
        }
        /// <summary>
        /// 输出bin 二进制表示形式
        /// </summary>
        /// <param name="data"></param>
        public void PopBinString(byte[] data)
        {
            String[] strArry = new string[3];
            strArry[0] = FormatTools.RawDataFormat(data);
            strArry[1] = string.Empty;
            StringBuilder RawBin = new StringBuilder();
            foreach (byte b in data)
            {
                // Example: byte 5 becomes "00000101 "; every byte gets a trailing space.
                RawBin.Append(string.Format("{0} ", Convert.ToString(b, 2).PadLeft(8, '0')));
                // 格式字符串中数值长度不足八位时左侧填充0  
            }
            strArry[2] = RawBin.ToString();
            PopInfo(strArry);
        }
        /// <summary>
        /// 输出 Gzip封包
        /// </summary>
        /// <param name="data"></param>
        public void PopGzip(byte[] data)
        {
            String[] strArry = new string[3];
            strArry[0] = FormatTools.RawDataFormat(data);
            strArry[1] = string.Empty;
            string rStr = "";
            try
            {
                // A null result and an exception both end up as text in slot 2, so conversion
                // failures are reported in the pane instead of propagating.
                byte[] dataGzip = Unitls.Common.GzipHelper.Gzip(data);
                if (dataGzip != null)
                {
                    rStr = FormatTools.RawDataFormat(dataGzip);
                }
                else
                {
                    rStr = "转换异常";
                }
            }
            catch (Exception ex)
            {
                rStr = ex.Message;
            }
            strArry[2] = rStr;
            PopInfo(strArry);
        }
        /// <summary>
        /// 输出 解Gzip封包
        /// </summary>
        /// <param name="data"></param>
        public void PopUnGzip(byte[] data)
        {
            String[] strArry = new string[3];
            strArry[0] = FormatTools.RawDataFormat(data);
            strArry[1] = string.Empty;
            string rStr = "";
            try
            {
                // Same reporting as PopGzip: null gives the fixed error text, an exception gives
                // its message.
                byte[] dataUnGzip = Unitls.Common.GzipHelper.UnGzip(data);
                if (dataUnGzip != null)
                {
                    rStr = FormatTools.RawDataFormat(dataUnGzip);
                }
                else
                {
                    rStr = "转换异常";
                }
            }
            catch (Exception ex)
            {
                rStr = ex.Message;
            }
            strArry[2] = rStr;
            PopInfo(strArry);
        }
        /// <summary>
        /// 输出 代码数据树
        /// </summary>
        /// <param name="data"></param>
        public void PopCodeTree(byte[] data, string filePath)
        {
            String[] strArry = new string[3];
            // Unlike the other Pop methods, slot 1 holds the raw bytes and slot 0 a heading, which
            // is replaced by one including the root node text once analysis succeeds.
            strArry[0] = "MangoScript代码\r\n";
            strArry[1] = FormatTools.RawDataFormat(data);
            TraceManager tm = new TraceManager();
            // Subscribed before analysis so that any input the script asks for during Analyse is
            // answered through a modal dialog.
            tm.ParamInputEvent += TraceManager_ParamInputEvent;
            StringBuilder gStr = new StringBuilder();
            try
            {
                //获取执行代码
                ScriptAssem code = tm.AssemCodeByFile(filePath);
                // Slot 2 gets one of three outcomes: the assembly failure text, the analysis
                // failure text, or the root text followed by the indented tree. An exception adds
                // its message instead.
                if (code == null)
                {
                    gStr.AppendLine("汇编脚本异常!");
                }
                else
                {
                    var target = tm.Analyse(data, code);
                    if (target != null)
                    {
                        strArry[0] = "MangoScript代码" + target.Text + "\r\n";
                        gStr.AppendLine(target.Text);
                        GetNodes(target.SubNodes, gStr, 4);
                    }
                    else
                    {
                        gStr.AppendLine("数据解析失败！");
                    }
                }
            }
            catch (Exception ex)
            {
                gStr.Append(ex.Message);
            }
            strArry[2] = gStr.ToString();
            PopInfo(strArry);
        }
        //输入哦
        void TraceManager_ParamInputEvent(object sender, InputEventEventArgs e)
        {
            // Blocks until the dialog closes; on cancel e.InputStr is left as it was.
            WinScriptInput win = new WinScriptInput();

            win.SetTitle(e.OutputStr);
            if (win.ShowDialog().Value)
            {
                e.InputStr = win.txtRaw.Text;
            }
        }
        /// <summary>
        /// 获取所有节点信息
        /// </summary>
        /// <param name="nodes"></param>
        private void GetNodes(System.Collections.Generic.List<TraceNode> nodes, StringBuilder sbr, int offset)
        {
            foreach (TraceNode subnode in nodes)
            {
                // Each level is indented four more spaces: a child of the root starts with 4
                // spaces, a grandchild with 8, each prefixed by "|_".
                sbr.AppendLine("".PadLeft(offset, ' ') + "|_" + subnode.Text);
                if (subnode.SubNodes.Count > 0)
                {
                    GetNodes(subnode.SubNodes, sbr, offset + 4);
                }
            }
        }
        /// <summary>
        /// 截取子字符串
        /// </summary>
        /// <param name="StrArry"></param>
        private void GetSubstring(ref String[] StrArry, byte[] data, int count)
        {
            string rStr = FormatTools.RawDataFormat(data);
            // Splits the formatted text at count*3 characters, so it relies on three characters
            // per byte; for count 4 the first 12 characters go to slot 0 and the rest to slot 1. A
            // shorter text makes Substring throw.
            StrArry[0] = rStr.Substring(0, count * 3);
            StrArry[1] = rStr.Substring(count * 3);
        }
    }
}
