/*
 * Implements packet search over the main packet grid and the byte-selection tools of the hex view
 * in the main window. foustPacket sends a search type and text to one finder; every finder except
 * the frame-number one resumes from the shared pageIndex field, so repeated searches step through
 * successive matches and start again from the top after a miss. Selection changes in the hex view
 * are copied into packetBytes, which enables or disables the ribbon and context-menu tools and
 * feeds the copy, save, number, string, IP and script conversions. Each conversion passes itself
 * to ConvertRegister, and OnConvertNextClick uses the stored pstStart and pstLength to select the
 * same byte range in the following packet and convert again. Script entries are built at load time
 * from the files in the script directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Fluent;
using System.Windows.Threading;
using Microsoft.Win32;
using NetAnalyzer.Unitls.UI;
using NetAnalyzer.Components;
using PacketDotNet;
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;

namespace NetAnalyzer
{
    public partial class FrmMain : RibbonWindow
    {
        /// <summary>
        /// 数据包查找
        /// </summary> 

        public void foustPacket(int typeIndex, string Info)
        {
            // Empty search text does nothing: no row is selected and no tip is shown.
            if (string.IsNullOrEmpty(Info)) return;

            int result = FindPacketRow(typeIndex, Info);
            // The finders return -1 for no match; the upper bound check also keeps a stale index
            // from selecting a row that is no longer in the grid.
            if (result > -1 && result < PacketGrid.Rows.Count)
            {
                PacketGrid.Rows[result].Selected = true;
                // The current cell is moved as well as the selection so the grid scrolls to the
                // found row, and SelectPacket then loads that packet into the detail views.
                PacketGrid.CurrentCell = PacketGrid.Rows[result].Cells[0];
                SelectPacket(result);
            }
            else
            {
                // The tip is shown for 3000 ms.
                NTips.Show(this, CommonResource.FindResultEmpty, 3000);
            }

        }


        /// <summary>
        /// Maps the search type index to one finder: 0 frame number, 1 protocol tag, 2 address
        /// cells, 3 port in brackets, 4 TCP/UDP payload text, 5 bytes at an offset. The returned
        /// value is a grid row index, not a frame number.
        /// </summary>
        private int FindPacketRow(int a, string e)
        {
            string info = "";
            switch (a)
            {
                case 0:
                    info = CommonResource.FindResultTypeFrameNum;
                    return FindByNumber(e);
                case 1:
                    info = CommonResource.FindResultTypeFrameProtocol;
                    return FindByTagText(e);
                case 2:
                    info = CommonResource.FindResultTypeFrameIP;
                    return FindByEndpointText(e);
                case 3:
                    info = CommonResource.FindResultTypeFramePort;
                    return FindByBracketText(e);
                case 4:
                    info = CommonResource.FindResultTypeFrameContext;
                    return FindByPayloadText(e);
                case 5:
                    info = CommonResource.FindResultTypeFrameByte;
                    return FindByHexPattern(e);
                default:
                    // Any index outside 0 to 5 reports on the status bar and returns -1.
                    ShowLabStatusInfo("指定的查找方式：【" + info + "】不存在，查找信息：" + txtFindPacket.Text + "未执行");
                    return -1;
            }
        }

        /// <summary>
        /// Matches the frame number stored in cell 0, not the row position, and always scans from
        /// the first row, ignoring pageIndex. Text that does not parse as an int returns -1 without
        /// scanning.
        /// </summary>
        private int FindByNumber(string a)
        {
            int num = 0;
            if (int.TryParse(a, out num))
            {
                for (int i = 0; i < PacketGrid.Rows.Count; i++)
                {
                    int frameNum = System.Convert.ToInt32(PacketGrid.Rows[i].Cells[0].Value);
                    if (num == frameNum)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }
        /// <summary>
        /// pageIndex is incremented before the row is read, so a hit returns pageIndex - 1 and
        /// leaves pageIndex on the following row. For example, with pageIndex 0 and a match on row
        /// 2, the call returns 2 and the next call starts at row 3. When the scan reaches the end
        /// it resets pageIndex to 0, so the search after a miss starts from the top.
        /// </summary>
        private int FindByTagText(string a)
        {
            while (pageIndex < PacketGrid.Rows.Count)
            {
                pageIndex++;
                // The row Tag holds a list of protocol names; rows whose Tag is not a List<string>
                // are skipped. The match is a case-insensitive substring test against each name.
                List<string> lastP = (PacketGrid.Rows[pageIndex - 1].Tag) as List<string>;
                if (lastP != null)
                {
                    foreach (string pn in lastP)
                    {
                        if (pn.ToLower().Contains(a.ToLower()))
                        {
                            return pageIndex - 1;
                        }
                    }
                }

            }
            pageIndex = 0;
            return -1;
        }
        /// <summary>
        /// Searches the address text in cells 3 and 4 case-insensitively, resuming from pageIndex
        /// like the other resumable finders.
        /// </summary>
        private int FindByEndpointText(string a)
        {
            while (pageIndex < PacketGrid.Rows.Count)
            {
                pageIndex++;
                string sIpInfo = PacketGrid.Rows[pageIndex - 1].Cells[3].Value.ToString().ToLower();
                string dIpInfo = PacketGrid.Rows[pageIndex - 1].Cells[4].Value.ToString().ToLower();
                // A hit on the whole cell is only a prefilter. The text must also appear in the
                // first or second space-separated token when the cell has exactly three tokens, or
                // in the first token otherwise, so text found only in a later token does not
                // count.
                if (sIpInfo.ToLower().Contains(a.ToLower()))
                {
                    string[] info00 = sIpInfo.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (info00.Length == 3)
                    {
                        if (info00[0].ToLower().Contains(a.ToLower()) || info00[1].ToLower().Contains(a.ToLower())) return pageIndex - 1;
                    }
                    else
                    {
                        if (info00[0].ToLower().Contains(a.ToLower())) return pageIndex - 1;
                    }
                }
                if (dIpInfo.ToLower().Contains(a.ToLower()))
                {
                    string[] info01 = dIpInfo.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (info01.Length == 3)
                    {
                        if (info01[0].ToLower().Contains(a.ToLower()) || info01[1].ToLower().Contains(a.ToLower())) return pageIndex - 1;
                    }
                    else
                    {
                        if (info01[0].ToLower().Contains(a.ToLower())) return pageIndex - 1;
                    }
                }

            }
            pageIndex = 0;
            return -1;
        }
        /// <summary>
        /// Requires an exact, case-sensitive match against the text inside the brackets of cell 3
        /// or 4. For example, searching "80" in a cell "x[8080]" passes the Contains test but
        /// GetPortByIP returns "8080", so that row is skipped.
        /// </summary>
        private int FindByBracketText(string a)
        {
            while (pageIndex < PacketGrid.Rows.Count)
            {
                pageIndex++;
                string sIpInfo = PacketGrid.Rows[pageIndex - 1].Cells[3].Value.ToString();
                string dIpInfo = PacketGrid.Rows[pageIndex - 1].Cells[4].Value.ToString();
                if (sIpInfo.Contains(a))
                {
                    if (GetPortByIP(sIpInfo) == a) return pageIndex - 1;
                }
                if (dIpInfo.Contains(a))
                {
                    if (GetPortByIP(dIpInfo) == a) return pageIndex - 1;
                }

            }
            pageIndex = 0;
            return -1;
        }

        /// <summary>
        /// Takes the text between the first '[' and the last ']'; for "a[443]", start is 1, end is
        /// 5, and Substring(2, 3) gives "443".
        /// </summary>
        private string GetPortByIP(string sIpInfo)
        {
            int start = sIpInfo.IndexOf('[');
            // Rows of protocols without ports (ARP, ICMP, ...) have no "[port]" part.
            if (start < 0) return "";
            int end = sIpInfo.LastIndexOf(']');
            string port = sIpInfo.Substring(start + 1, end - start - 1);
            return port;
        }

        /// <summary>
        /// The search text is lowered once, before the loop. Cell 0 holds a 1-based frame number,
        /// so index - 1 addresses PacketCaptureManager.CurrPacketList.
        /// </summary>
        private int FindByPayloadText(string a)
        {
            a = a.ToLower();
            while (pageIndex < PacketGrid.Rows.Count)
            {
                pageIndex++;
                int index = System.Convert.ToInt32(PacketGrid.Rows[pageIndex - 1].Cells[0].Value);
                // Each row's raw data is parsed again with PacketDotNet on every search, so this
                // finder does more work per row than the grid-cell finders.
                Packet packetObj = Packet.ParsePacket(PacketCaptureManager.CurrPacketList[index - 1].LinkLayerType, PacketCaptureManager.CurrPacketList[index - 1].Data);
                TcpPacket tcpPacket = packetObj.Extract<TcpPacket>();
                if (tcpPacket != null && tcpPacket.PayloadData?.Length > 0)
                {
                    // The payload is decoded with the configured Config.Common.EnCode encoding and
                    // compared in lower case. TCP is tested first, and a UDP payload is checked
                    // only if the TCP test did not return.
                    string tcPackStr = Config.Common.EnCode.GetString(tcpPacket.PayloadData).ToLower();
                    if (tcPackStr.Contains(a)) return pageIndex - 1;
                }

                UdpPacket udpPacket = packetObj.Extract<UdpPacket>();
                if (udpPacket != null && udpPacket.PayloadData?.Length > 0)
                {
                    string udPackStr = Config.Common.EnCode.GetString(udpPacket.PayloadData).ToLower();
                    if (udPackStr.Contains(a)) return pageIndex - 1;

                }
            }
            pageIndex = 0;
            return -1;
        }
        /// <summary>
        /// The input is split on the characters of the resource string
        /// CommonResource.BytePositionQFollowedByBytes and must yield exactly two parts: an offset,
        /// then a byte list. A malformed query returns -1 without changing pageIndex.
        /// </summary>
        private int FindByHexPattern(string a)
        {
            string[] sts = a.Split(CommonResource.BytePositionQFollowedByBytes.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (sts.Length != 2) return -1;
            // An offset that is not a non-negative number returns -1.
            int position;
            if (!int.TryParse(sts[0], out position) || position < 0) return -1;
            // Byte tokens may be separated by spaces, '-' or ','. Each token is parsed as base 16,
            // and a token that is not valid hex or does not fit in a byte throws, which ends the
            // search with -1.
            string[] hexStrs = sts[1].Split(new char[] { ' ', '-', ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<byte> hexBytes = new List<byte>();
            try
            {
                foreach (string hexStr in hexStrs)
                {
                    hexBytes.Add(System.Convert.ToByte(hexStr, 16));

                }
            }
            catch (Exception)
            {

                return -1;
            }
            while (pageIndex < PacketGrid.Rows.Count)
            {
                pageIndex++;

                int index = System.Convert.ToInt32(PacketGrid.Rows[pageIndex - 1].Cells[0].Value);
                byte[] bs = PacketCaptureManager.CurrPacketList[index - 1].Data;
                // Frames too short to hold the whole pattern at the offset are skipped. For
                // example, offset 12 with bytes "08 00" needs at least 14 bytes and matches only
                // when bs[12] is 0x08 and bs[13] is 0x00.
                if (position + hexBytes.Count <= bs.Length)
                {
                    bool find = true;
                    for (int i = 0; i < hexBytes.Count; i++)
                    {
                        if (hexBytes[i] != bs[position + i])
                        {
                            find = false;
                            break;
                        }
                    }
                    if (find)
                    {
                        return pageIndex - 1;
                    }
                }

            }
            pageIndex = 0;
            return -1;
        }

        /// <summary>
        /// packetBytes is the shared selection buffer; every copy, save and convert handler below
        /// reads it and returns early when it is null.
        /// </summary>
        private void SetSelectedBytes(byte[] value)
        {
            packetBytes = value;
        }

        /// <summary>
        /// The ribbon tools are enabled whenever the hex view reports a non-null selection, even an
        /// empty one. The position boxes are refreshed only when at least one byte is selected, and
        /// UpdateConvertPosition records the range that OnConvertNextClick reuses.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            SetSelectedBytes(hexProtocol.hexCore.GetSelectData());

            SetRibbonButtonsEnabled(packetBytes != null);
            if (packetBytes != null && packetBytes.Length != 0)
            {
                UpdateConvertPosition();
                UpdateDataPosition(null, null);

            }
        }

        private void OnShowConvertClick(object sender, RoutedEventArgs e)
        {
            // ShowMainGrid runs first so the converter panel is toggled on the visible main view.
            ShowMainGrid();
            hexProtocol.ShowCtrConvert(true);
        }

        private void OnHideConvertClick(object sender, RoutedEventArgs e)
        {
            ShowMainGrid();
            hexProtocol.ShowCtrConvert(false);

        }

        private void OnClearOutputClick(object sender, EventArgs e)
        {
            ShowMainGrid();
            hexProtocol.txtOutput.Document.Blocks.Clear();

        }

        private void OnHexMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The hex view's context menu is enabled only while a selection buffer exists.
            SetContextMenuEnabled(packetBytes != null);
        }
        /// <summary>
        /// All conversion, copy, save and script controls are switched together, so a new tool that
        /// reads packetBytes needs to be added here.
        /// </summary>
        private void SetRibbonButtonsEnabled(bool b)
        {
            ByteToIPv4Button.IsEnabled = b;
            ribBtnByteToString.IsEnabled = b;
            ribBtnBinanyToString.IsEnabled = b;
            ribBtnByteToNumberLI.IsEnabled = b;
            ribBtnByteToNumberLU.IsEnabled = b;
            ribBtnByteToNumberHI.IsEnabled = b;
            ribBtnByteToNumberHU.IsEnabled = b;
            ribCvrtList.IsEnabled = b;
            btnCvrtPst.IsEnabled = b;
            ribBtnCopyCode.IsEnabled = b;
            ribBtnCopyStr.IsEnabled = b;
            ribBtnCopyRawData.IsEnabled = b;
            ribBtnBytesSave.IsEnabled = b;
            ribMangoScriptDroplist.IsEnabled = b;
        }
        private void SetContextMenuEnabled(bool b)
        {
            this.hexProtocol.ContextMenu.IsEnabled = b;
        }

        private void OnCopyBytesClick(object sender, RoutedEventArgs e)
        {
            if (packetBytes == null) return;
            // If the first clipboard write throws, pending window messages are processed once and
            // the write is tried a single more time; an exception on the second try is not caught.
            // The two copy handlers below use the same pattern.
            try
            {
                System.Windows.Forms.Clipboard.SetDataObject(packetBytes);

            }
            catch (Exception)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Clipboard.SetDataObject(packetBytes);
            }
        }

        private void OnCopyRawDataClick(object sender, RoutedEventArgs e)
        {
            if (packetBytes == null) return;
            // FormatTools.RawDataFormat turns the selected bytes into text before the clipboard
            // write.
            string pkRawdata = FormatTools.RawDataFormat(packetBytes);
            try
            {

                System.Windows.Forms.Clipboard.SetText(pkRawdata);
            }
            catch (Exception)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Clipboard.SetText(pkRawdata);
            }

        }

        private void OnCopyCodeClick(object sender, RoutedEventArgs e)
        {
            if (packetBytes == null) return;

            // FormatTools.GetCodeArryString produces the text form of the bytes that is placed on
            // the clipboard.
            string code = FormatTools.GetCodeArryString(packetBytes);

            try
            {
                System.Windows.Forms.Clipboard.SetText(code);

            }
            catch (Exception)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Clipboard.SetText(code);
            }

        }
        private void OnSaveBytesClick(object sender, RoutedEventArgs e)
        {
            if (packetBytes == null) return;

            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Writes the selected bytes unchanged to the chosen file, replacing any file of
                // that name; cancelling the dialog writes nothing.
                File.WriteAllBytes(saveFileDialog.FileName, packetBytes);
            }
        }


        private void OnConvertIPAddressClick(object sender, EventArgs e)
        {
            if (packetBytes == null) return;
            hexProtocol.PopIPAddress(packetBytes);
            // After showing its result, each convert handler passes itself, its sender and its
            // args to ConvertRegister.CvrtClickReg; OnConvertNextClick later calls
            // ConvertRegister.CvrtClick once it has selected the same range in the next packet.
            ConvertRegister.CvrtClickReg(new CvrtRegisterClickHandler(OnConvertIPAddressClick), sender, e);
        }

        private void OnConvertLittleSignedClick(object sender, EventArgs e)
        {
            if (packetBytes == null) return;
            // Across the four numeric handlers, the first flag is true for the unsigned variants
            // and the second for the big-endian ones, matching the label passed last.
            hexProtocol.PopInfoNumbic(packetBytes, false, false, CommonResource.LittleEndianInteger);

            ConvertRegister.CvrtClickReg(new CvrtRegisterClickHandler(OnConvertLittleSignedClick), sender, e);
        }

        private void OnConvertLittleUnsignedClick(object sender, EventArgs e)
        {
            if (packetBytes == null) return;

            hexProtocol.PopInfoNumbic(packetBytes, true, false, CommonResource.LittleEndianUnsignedInteger);

            ConvertRegister.CvrtClickReg(new CvrtRegisterClickHandler(OnConvertLittleUnsignedClick), sender, e);
        }

        private void OnConvertBigSignedClick(object sender, EventArgs e)
        {
            if (packetBytes == null) return;

            hexProtocol.PopInfoNumbic(packetBytes, false, true, CommonResource.BitEndianInteger);

            ConvertRegister.CvrtClickReg(new CvrtRegisterClickHandler(OnConvertBigSignedClick), sender, e);
        }

        private void OnConvertBigUnsignedClick(object sender, EventArgs e)
        {
            if (packetBytes == null) return;

            hexProtocol.PopInfoNumbic(packetBytes, true, true, CommonResource.BitEndianUnsignedInteger);

            ConvertRegister.CvrtClickReg(new CvrtRegisterClickHandler(OnConvertBigUnsignedClick), sender, e);
        }

        private void OnConvertStringClick(object sender, EventArgs e)
        {
            if (packetBytes == null) return;

            hexProtocol.PopString(packetBytes);

            ConvertRegister.CvrtClickReg(new CvrtRegisterClickHandler(OnConvertStringClick), sender, e);
        }

        private void OnConvertBinaryStringClick(object sender, EventArgs e)
        {
            if (packetBytes == null) return;

            hexProtocol.PopBinString(packetBytes);

            ConvertRegister.CvrtClickReg(new CvrtRegisterClickHandler(OnConvertBinaryStringClick), sender, e);
        }

        /// <summary>
        /// For each file in Config.MangoScriptDir, adds a ribbon button and a context-menu item
        /// with the same handler and the bare file name as header. OnMangoScriptClick joins that
        /// header back onto the directory, so the header must stay equal to the file name.
        /// </summary>
        private void LoadMangoScripts()
        {

            string[] files = System.IO.Directory.GetFiles(Config.MangoScriptDir);
            foreach (string file in files)
            {
                Fluent.Button tsm = new Fluent.Button();
                tsm.SizeDefinition = new RibbonControlSizeDefinition("Middle");
                tsm.Header = System.IO.Path.GetFileName(file);
                tsm.Width = 150;
                tsm.Icon = new ImageBrush(new BitmapImage(CommonResource.MangoIconURL));
                tsm.Click += new RoutedEventHandler(OnMangoScriptClick);
                ribMangoScriptDroplist.Items.Add(tsm);
                //菜单
                System.Windows.Controls.MenuItem ctxMenuItem = new System.Windows.Controls.MenuItem();
                ctxMenuItem.Header = System.IO.Path.GetFileName(file);
                ctxMenuItem.Click += new RoutedEventHandler(OnMangoScriptClick);
                ctxMenuItem.Background = new System.Windows.Media.SolidColorBrush(Config.Theme.Menu_Background);
                ctxMenuItem.BorderBrush = new System.Windows.Media.SolidColorBrush(Config.Theme.Menu_Background);
                ctxMenuItem.Foreground = new System.Windows.Media.SolidColorBrush(Config.Theme.Menu_Foreground);
                (this.hexProtocol.ContextMenu.Items[8] as System.Windows.Controls.MenuItem).Items.Add(ctxMenuItem);

            }
        }

        /// <summary>
        /// The sender is either a Fluent ribbon button or a context MenuItem, and each branch
        /// handles one of the two. The path built from the header is passed to CodeFileTools.R, and
        /// its result goes to PopCodeTree as the format applied to the selected bytes.
        /// </summary>
        private void OnMangoScriptClick(object sender, EventArgs e)
        {
            if (packetBytes == null) return;

            Fluent.Button item = sender as Fluent.Button;
            if (item != null)
            {
                string customFormat = CodeFileTools.R(Config.MangoScriptDir + "\\" + item.Header);
                hexProtocol.PopCodeTree(packetBytes, customFormat);
                ConvertRegister.CvrtClickReg(new CvrtRegisterClickHandler(OnMangoScriptClick), sender, e);


            }
            System.Windows.Controls.MenuItem item1 = sender as System.Windows.Controls.MenuItem;
            if (item1 != null)
            {
                string customFormat = CodeFileTools.R(Config.MangoScriptDir + "\\" + item1.Header);
                hexProtocol.PopCodeTree(packetBytes, customFormat);
                ConvertRegister.CvrtClickReg(new CvrtRegisterClickHandler(OnMangoScriptClick), sender, e);

            }

        }

        /// <summary>
        /// 数值转换
        /// </summary>
        private void OnConvertNextClick(object sender, RoutedEventArgs e)
        {
            // Until a conversion has been registered by one of the convert handlers, only a tip is
            // shown.
            if (!ConvertRegister.Registered)
            {
                NTips.Show(this, CommonResource.UnregisteredValue, 3000);
            }
            else
            {
                // On any row but the last, moves to the next packet. On the last row, or when no
                // cell is current, it jumps to the first packet and does not convert.
                if (PacketGrid.CurrentCell != null && PacketGrid.CurrentCell.RowIndex != PacketGrid.Rows.Count - 1)
                {
                    OnNextPacketClick(null, null);

                    // The stored range is reused only if its length is non-zero and the new packet
                    // extends past pstStart. Otherwise the method calls itself to advance again,
                    // so packets too short for the range are skipped; for example, with pstStart
                    // 20, a 16-byte packet is passed over.
                    if (pstLength != 0 && hexProtocol.hexCore.DataLength > pstStart)
                    {
                        hexProtocol.hexCore.SelectData(pstStart, pstStart + pstLength);
                        SetSelectedBytes(hexProtocol.hexCore.GetSelectData());
                        ConvertRegister.CvrtClick();
                    }
                    else
                    {
                        OnConvertNextClick(sender, e);

                    }
                }
                else
                {
                    OnFirstPacketClick(null, null);
                }

            }

        }

        private void UpdateConvertPosition()
        {
            int dataByteCount = 1;
            byte[] bs = hexProtocol.hexCore.GetSelectData();
            if (bs != null)
            {
                dataByteCount = bs.Length;
            }
            ConvertPositionBox.Text = string.Format(CommonResource.TranslatedValueStart, hexProtocol.hexCore.SelectionStart % 16, hexProtocol.hexCore.SelectionStart / 16, hexProtocol.hexCore.SelectionStart, dataByteCount);
            pstStart = hexProtocol.hexCore.SelectionStart;
            pstLength = dataByteCount;
        }

        /// <summary>
        /// 数值解析
        /// </summary>
        private void UpdateDataPosition(object sender, EventArgs e)
        {
            // Shows the same column, line and offset as UpdateConvertPosition; lastSelectedRow
            // holds the byte offset here, not a grid row.
            txtDataPst.Text = string.Format(CommonResource.OriginValueStartOffset, hexProtocol.hexCore.SelectionStart % 16, hexProtocol.hexCore.SelectionStart / 16, hexProtocol.hexCore.SelectionStart);
            lastSelectedRow = hexProtocol.hexCore.SelectionStart;
            byte[] bs = hexProtocol.hexCore.GetSelectData();
            // With no selection and the caret inside the data, the single byte at the caret is
            // selected so the value box still shows one byte.
            if (bs == null && hexProtocol.hexCore.SelectionStart < hexProtocol.hexCore.DataLength)
            {
                hexProtocol.hexCore.SelectData(hexProtocol.hexCore.SelectionStart, hexProtocol.hexCore.SelectionStart + 1);
                bs = hexProtocol.hexCore.GetSelectData();
            }
            if (bs != null)
            {
                txtDataPstValue.Text = FormatTools.getArryStringWithSpace(bs);
            }
            else
            {
                txtDataPstValue.Text = string.Empty;
            }
        }

        private void OnClearDataPositionClick(object sender, EventArgs e)
        {
            txtDataPstValue.Text = "";
            txtDataPst.Text = CommonResource.UnselectedData;
        }

        /// <summary>
        /// Builds a byte query from the current offset and the value box through
        /// CommonResource.FindFrameByteIndex and runs search type 5, which reaches
        /// FindByHexPattern.
        /// </summary>
        private void OnApplyDataPositionClick(object sender, EventArgs e)
        {
            txtDataPst.Text = string.Format(CommonResource.OriginValueStartOffset, hexProtocol.hexCore.SelectionStart % 16, hexProtocol.hexCore.SelectionStart / 16, hexProtocol.hexCore.SelectionStart);
            lastSelectedRow = hexProtocol.hexCore.SelectionStart;
            int len = 0;
            if (IsDataPositionValueValid())//只用大小写字母和数字符号能作为查找
            {
                foustPacket(5, string.Format(CommonResource.FindFrameByteIndex, hexProtocol.hexCore.SelectionStart, txtDataPstValue.Text));
                len = txtDataPstValue.Text.Split(new char[] { ' ', '-', ',' }, StringSplitOptions.RemoveEmptyEntries).Length;
            }
            else
            {
                NTips.Show(this, CommonResource.InvalidCharacter, 3000);

            }

            // The offset is saved before the search and restored afterwards, because selecting a
            // found row loads another packet into the hex view. The selection length is the number
            // of byte tokens in the value box, and stays 0 when the value was rejected.
            hexProtocol.hexCore.SelectionStart = lastSelectedRow;
            hexProtocol.hexCore.SelectionLength = len;
        }
        private bool IsDataPositionValueValid()
        {
            // An empty value box is rejected before the pattern test, and the caller then shows
            // the invalid-character tip.
            if (string.IsNullOrEmpty(txtDataPstValue.Text)) return false;
            string reg = "([a-fA-F0-9]{2}[,-]?)*";
            return Regex.IsMatch(txtDataPstValue.Text, reg);
        }

        private void NoOpHandlerOne(object sender, EventArgs e)
        {

        }

        private void NoOpHandlerTwo(object sender, EventArgs e)
        {

        }

        private void NoOpHandlerThree(object sender, EventArgs e)
        {

        }

        private void NoOpHandlerFour(object sender, EventArgs e)
        {

        }

        private void NoOpHandlerFive(object sender, EventArgs e)
        {

        }

        private void NoOpHandlerSix(object sender, EventArgs e)
        {

        }
    }
}
