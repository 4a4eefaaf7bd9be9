/*
 * Shows the reassembled payload of one selected connection in a rich text box, with zoom, find,
 * encoding choice, printing, PDF export and in-place transforms of selected text. Initepayload
 * must run first: it sets the builder's static settings, creates a builder wired to this text box
 * and its callbacks, and gives it the packet list of the chosen connection. loadTcpUdpData,
 * LoadHttpData, LoadTcpSeqlist and ExportPdf then work through that builder. Each load first
 * clears the document with Reset, and the builder then pushes paragraphs back through
 * ShowPayloadData. The find bar keeps one FindManager that is rebuilt when the bar opens and
 * whenever the search text changes.
 */
using NetAnalyzer.Components;
using NetAnalyzer.Components.Payload;
using NetAnalyzer.Core;
using SharpPcap;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

using System.IO;
using NetAnalyzer.ExTools;
using System.Windows.Input;
using System.Windows.Controls.Primitives;


namespace NetAnalyzer.Controls
{
    /// <summary>
	/// CtrPayloadData.xaml 的交互逻辑
	/// </summary>
	public partial class CtrPayloadData : UserControl, IComponentConnector
    {
        #region Feild
        /// <summary>
        /// Created anew by each call to Initepayload and null until then. The load, export and
        /// sequence methods dereference it, so Initepayload must run before any of them.
        /// </summary>
        PayloadDoummentBuilder PayloadData;
        /// <summary>
        /// Zoom change per step of ScaleMin or ScaleMax, including each Ctrl+wheel notch. The scale
        /// is bounded to the range 0.5 to 5.
        /// </summary>
        double zoomStep = 0.1d;
        /// <summary>
        /// Search state over the payload document. ShowFind(true) and txtFind_TextChanged create
        /// it, and btnNext_Click reads it.
        /// </summary>
        Unitls.FindManager find;
        #endregion

        public Fluent.ToggleButton btnTcpSeqShow;

        #region Parameters
        /// <summary>
        /// 状态显示回调
        /// </summary>
        public OptionHandlerStr ShowStatus { get; set; }
        /// <summary>
        /// 左侧列表
        /// </summary>
        public System.Windows.Forms.DataGridView grdProtocol { get; set; }
        #endregion

        /// <summary>
        /// 窗体句柄
        /// </summary>
        public Window Host { get; set; }

        public CtrPayloadData()
        {
            this.InitializeComponent();
            // The control uses PayloadFlowDocument instead of the default FlowDocument, and Reset
            // and ShowExpanel do the same.
            this.txtPayloadData.Document = new PayloadFlowDocument();
            // These brushes are built from the theme colours once, at construction time.
            this.txtPayloadData.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);

            txtFind.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            txtFind.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
            labFind.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
            meun.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Background);
            meun.BorderBrush = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Background);
            meun.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Foreground);
        }

        #region Function

        /// <summary>
        /// 解析载荷文档
        /// </summary>
        /// <param name="CurrSelectInex"></param>
        public void Initepayload(int CurrSelectInex)
        {
            // Host and CvrtHex are static, so every builder instance shares these settings, not
            // just the one created below.
            PayloadDoummentBuilder.Host = Host;
            PayloadDoummentBuilder.CvrtHex = new ConvertFormShow_hex(ConvertManager.Show);
            this.PayloadData = new PayloadDoummentBuilder();

            this.PayloadData.TxtBoxHost = this.txtPayloadData;
            this.PayloadData.ShowPayloadDoc = new ShowPayloadHandler(this.ShowPayloadData);
            this.PayloadData.ShowStatus = this.ShowStatus;
            this.PayloadData.grdProtocol = this.grdProtocol;

            // Gathers the raw captures for the TCP/UDP connection of the grid row at
            // CurrSelectInex.
            List<RawCapture> l = Connsion.GetConnectionList(CurrSelectInex, ConnectionType.TcpUdpIP, this.grdProtocol);
            // On a null or empty list the new builder keeps no PacketList or ID, and nothing is
            // loaded into it.
            if (l == null || l.Count == 0) return;
            // The connection key is taken from the first packet's IP addresses and ports.
            ConnIDbyIPPort ID = new ConnIDbyIPPort(l[0]);
            this.PayloadData.IsPayloadAll = Config.Common.UseDefaultConvert;
            this.PayloadData.PacketList = l;
            this.PayloadData.ID = ID;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Reset()
        {
            this.txtPayloadData.Document = new PayloadFlowDocument();
        }

        /// <summary>
        /// 加载TCPUDP的载荷
        /// </summary>
        /// <param name="loadRawData">指定为true则需要重新加载原始窗的所有层 比较耗时 取消高亮的不需要</param>
        public void loadTcpUdpData(bool loadRawData)
        {
            // The old document is dropped before rebuilding, so results from several loads never
            // pile up.
            Reset();

            try
            {
                // The builder decides the protocol from the packets it was given. If the
                // connection is neither TCP nor UDP, only a status message is shown.
                if (this.PayloadData.IsTcp)
                {
                    this.PayloadData.loadTcpDocument(loadRawData);
                    this.ShowStatus("TCP协议流重组完毕。");
                }
                else if (this.PayloadData.IsUdp)
                {
                    this.PayloadData.loadUdpDocument(loadRawData);
                    this.ShowStatus("UDP协议流重组完毕。");
                }
                else
                {
                    this.ShowStatus("该包无载荷。");
                }
            }
            catch (System.OutOfMemoryException)
            {
                NTips.Show(this.Host, "占用内存过多已强制退出，请检查载荷设置界面是否已经关闭了无用的内容。", 3000);
            }
        }

        /// <summary>
        /// 加载HTTP的载荷
        /// </summary>
        public void LoadHttpData()
        {
            // Unlike loadTcpUdpData, this has no handler, so an out-of-memory error from the HTTP
            // rebuild propagates.
            Reset();
            this.PayloadData.LoadHttpDocment();
            this.ShowStatus("HTTP协议流重组完毕。");
        }

        /// <summary>
        /// 显示载荷数据回调 
        /// 非UI线程调用 带UI操作
        /// </summary>
        /// <param name="p"></param>
        public void ShowPayloadData(Paragraph p)
        {
            // A null paragraph is reported to the user and not added.
            if (p == null)
            {
                NTips.Show(this.Host, "数据为空，不显示数据。", 3000);
                return;
            }
            // When the builder calls from a worker thread, the append is marshalled to the host
            // window's dispatcher. Invoke is synchronous, so paragraphs keep their order. If Host
            // is null, the append runs on the calling thread.
            if (this.Host != null && !this.Host.CheckAccess())//控件非当前线程创建，则检查底层是否也是非当前线程
            {
                this.Host.Dispatcher.Invoke(DispatcherPriority.Normal, new System.Action(
                delegate
                {
                    this.txtPayloadData.Document.Blocks.Add(p);
                }));
            }
            else
            {
                this.txtPayloadData.Document.Blocks.Add(p);
            }
        }

        /// <summary>
        /// 显示拓展数据 直接在UI线程调用
        /// </summary>
        /// <param name="plists"></param>
        public void ShowExpanel(Paragraph[] plists)
        {
            // The panel is cleared on every call, so passing null leaves it empty.
            txtEx.Document = new PayloadFlowDocument();//每次载入先清除内容
            if (plists == null) return;

            FlowDocument doc = txtEx.Document;
            foreach (var p in plists)
            {
                doc.Blocks.Add(p);
            }
        }
                
        /// <summary>
        /// 导出PDF
        /// </summary>
        /// <param name="path"></param>
        public void ExportPdf(string path)
        {
            // The PDF is produced from the builder's HTML rendering of the payload, not from the
            // text box contents.
            Tools.HtmlToPdf(path, this.PayloadData.GetHtml(true), false, 50, 60);
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        public void ExportData(string dirPath)
        {
        }
        
        /// <summary>
        /// 清除临时文件
        /// </summary>
        public void ClearCarch()
        {
            // The HTTP cache folder is emptied by deleting it recursively and creating it again.
            // Errors are swallowed, and if the delete throws, the create step is skipped.
            try
            {
                System.IO.Directory.Delete(Config.HttpCache, true);
                System.IO.Directory.CreateDirectory(Config.HttpCache);
            }
            catch (Exception e)
            {
            }
        }
        #endregion

        #region Events
        public void btnToConvert_Click(object sender, RoutedEventArgs e)
        {
            // Only the selected text is sent to the converter. EncodeChange is passed along so the
            // converter can trigger the same refresh.
            string s = this.txtPayloadData.Selection.Text;
            ConvertManager.Show(s, this.EncodeChange);
        }

        private void btnFind_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ShowFind(true);
        }

        public void btnCode_Click(object sender, RoutedEventArgs e)
        {
            var item = sender as MenuItem;
            if (item == null) return;

            // The Tag is stored, not the Header. LoadPayloadRightEncodeItem compares the
            // upper-cased Tag, so new menu items need a Tag that matches one of its cases, for
            // example "BIG5".
            Config.Common.EncodingStr = item.Tag.ToString();

            // The callback is optional. When set, it lets the owner re-render the payload in the
            // new encoding.
            if (this.EncodeChange != null)
            {
                this.EncodeChange();
            }
        }

        /// <summary>
        /// Assigned by the owning window and invoked after the encoding in Config.Common changes.
        /// </summary>
        public OptionHandler EncodeChange;

        /// <summary>
        /// 加载右键菜单中的编码菜单的状态
        /// </summary>
        public void LoadPayloadRightEncodeItem()
        {
            // All encoding items are unchecked first, so at most one ends up checked.
            this.btnASCII.IsChecked = this.btnUTF8.IsChecked = this.btnUTF8_NBOM.IsChecked =
                this.btnGB2312.IsChecked = this.btnBIG5.IsChecked = this.btnUnicode.IsChecked = false;

            //获取字符编码
            string s = Config.Common.EncodingStr.ToUpper();
            // The stored value is upper-cased before matching, so "utf-8" checks the UTF-8 item.
            switch (s)
            {
                case "ASCII":
                    this.btnASCII.IsChecked = true;
                    break;
                case "UTF-8":
                    this.btnUTF8.IsChecked = true;
                    break;
                case "UTF-8-NOBOM":
                    this.btnUTF8_NBOM.IsChecked = true;
                    break;
                case "GB2312":
                    this.btnGB2312.IsChecked = true;
                    break;
                case "BIG5":
                    this.btnBIG5.IsChecked = true;
                    break;
                case "UNICODE":
                    this.btnUnicode.IsChecked = true;
                    break;
                // An unrecognised value, for example "UTF-16", is overwritten in the config with
                // "ASCII", and that item is checked.
                default:
                    Config.Common.EncodingStr = "ASCII";
                    this.btnASCII.IsChecked = true;
                    break;
            }
        }

        public void PayloadPrint()
        {
            PrintDialog pdlg = new PrintDialog();
            if (pdlg.ShowDialog() == true)
            {
                // After one dialog confirmation both calls run, so the visual and the paginated
                // document are sent as two separate print jobs.
                pdlg.PrintVisual(this.txtPayloadData, "视觉印染");
                pdlg.PrintDocument(((IDocumentPaginatorSource)this.txtPayloadData.Document).DocumentPaginator, "视觉印染");
            }
        }
        #endregion

        #region 右键快捷菜单

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="title">处理后的副标题</param>
        /// <param name="Codetype">编码类型</param>
        public void InsertData(string title, string Codetype)
        {
            // Nothing happens without a selection.
            if (string.IsNullOrEmpty(this.txtPayloadData.Selection.Text)) return;

            string s = this.txtPayloadData.Selection.Text;
            bool isByte = false;
            try
            {
                // Codetype must match one of these labels exactly. An unmatched label leaves s as
                // the selected text, which is then echoed back as the result.
                switch (Codetype)
                {
                    case "EnBase64":
                        s = ConvertTools.EnBase64(s);
                        break;
                    case "DeBase64":
                        s = ConvertTools.DeBase64(s);
                        break;
                    case "QP-Encode":
                        s = QuotedPrintable.Encode(s, Config.Common.EnCode);
                        break;
                    case "QP-Decode":
                        s = QuotedPrintable.Decode(s, Config.Common.EnCode);
                        break;
                    case "China摩斯":
                        s = ConvertTools.DeBase64ByteArry(s, out isByte);
                        break;
                    case "Html-Encode":
                        s = ConvertTools.HtmlEncode(s);
                        break;
                    case "Html-Decode":
                        s = ConvertTools.HtmlDecode(s);
                        break;
                    case "Url-Encode":
                        s = ConvertTools.UrlEncode(s);
                        break;
                    case "Url-Decode":
                        s = ConvertTools.UrlDecode(s);
                        break;
                    case "创建摘要":
                        s = string.Format("MD5值:{0}\r\nSHA1值:{1}", ConvertTools.MD5(s), ConvertTools.SHA1(s));
                        break;
                    case "格式化Json":
                        s = ConvertTools.FormatJson(s);
                        break;
                    case "格式化Xml":
                        s = ConvertTools.FormatXml(s);
                        break;
                    case "格式化HTML":
                        s = ConvertTools.FormatHTML(s);
                        break;
                    case "移除其中的HTML":
                        s = ConvertTools.NoHTML(s);
                        break;
                    case "CRC32校验":
                        s = ConvertTools.Crc32(s);
                        break;
                    case "Cookie整理":
                        s = ConvertTools.CookieFormat(s);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                s = e.Message;
            }

            //插入换行符
            TextRange tr = this.txtPayloadData.Selection;
            tr.Select(this.txtPayloadData.Selection.Start, this.txtPayloadData.Selection.End);
            // The source text is highlighted so the user can see which selection the inserted
            // result belongs to.
            tr.ApplyPropertyValue(TextElement.BackgroundProperty, Brushes.Beige);

            // This splits the paragraph at the end of the selection and returns a position in the
            // new second half. The result is then inserted before that half, which places it right
            // under the selection.
            var BRp = this.txtPayloadData.Selection.End.InsertParagraphBreak();

            Paragraph p = new Paragraph();
            p.BorderThickness = new Thickness(4, 0, 0, 0);
            p.Margin = new Thickness(10, 4, 30, 4);
            p.Padding = new Thickness(8);
            p.BorderBrush = new SolidColorBrush(Colors.LightGray);
            p.Foreground = new SolidColorBrush(Colors.DarkOrange);

            var r = new Run("处理后的" + title + "结果如下：");
            r.Foreground = new SolidColorBrush(Colors.Gray);
            p.Inlines.Add(r);

            // When the conversion reports byte data, the string is turned back into a byte array
            // and drawn as a data block. Otherwise the user is told to switch the encoding.
            if (Codetype == "China摩斯")
            {
                if (isByte)
                {
                    var data = FormatTools.StrToArry(s);
                    PayloadDoummentBuilder.ToDocumentDataArry(p, data, Colors.Gray);
                }
                else
                {
                    Run li = new Run("请切换编码，当前是Unicode编码。");
                    p.Inlines.Add(li);
                }
            }
            else
            {
                Run li = new Run(s);
                p.Inlines.Add(li);
            }

            BRp.Paragraph.SiblingBlocks.InsertBefore(BRp.Paragraph, p);
            // The status line names the transform that was applied.
            this.ShowStatus("已实时【" + title);
        }

        /// <summary>
        /// 缩小
        /// </summary>
        public void ScaleMin()
        {
            // At or below the lower bound the scale snaps to 0.5 and no status is shown. Otherwise
            // it shrinks by zoomStep, for example from 1.0 to 0.9, and the new rate is reported.
            if (this.zoomTransform.ScaleX <= 0.5)
            {
                this.zoomTransform.ScaleX = 0.5;
                this.zoomTransform.ScaleY = 0.5;
            }
            else
            {
                this.zoomTransform.ScaleX -= zoomStep;
                this.zoomTransform.ScaleY -= zoomStep;
                this.ShowRate();
            }
        }

        /// <summary>
        /// 放大
        /// </summary>
        public void ScaleMax()
        {
            // At or above the upper bound the scale snaps to 5. Otherwise it grows by zoomStep,
            // for example from 1.0 to 1.1.
            if (this.zoomTransform.ScaleX >= 5)
            {
                this.zoomTransform.ScaleX = 5;
                this.zoomTransform.ScaleY = 5;
            }
            else
            {
                this.zoomTransform.ScaleX += zoomStep;
                this.zoomTransform.ScaleY += zoomStep;
                this.ShowRate();
            }
        }

        /// <summary>
        /// 100%
        /// </summary>
        public void ScaleNormal()
        {
            this.zoomTransform.ScaleX = 1;
            this.zoomTransform.ScaleY = 1;
            this.ShowRate();
        }

        /// <summary>
        /// 鼠标滚轮控制缩放
        /// </summary>
        private void txtPayloadData_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // The wheel zooms only while Ctrl is held. Without Ctrl the event is left unhandled,
            // so the box scrolls normally.
            if ((Keyboard.Modifiers & (ModifierKeys.Control)) == ModifierKeys.Control)
            {
                if (e.Delta > 0)
                    this.ScaleMax();
                else if (e.Delta < 0)
                    this.ScaleMin();

                // The event is marked handled even for a zero delta, so Ctrl+wheel never scrolls
                // the box.
                e.Handled = true;
            }
        }

        private void ShowRate()
        {
            // The percentage is ScaleX times 100, rounded up. For example, a ScaleX of 1.5 shows
            // 150%.
            this.ShowStatus(string.Format("已设置载荷窗口缩放倍率为{0}%。", Math.Ceiling(this.zoomTransform.ScaleX * 100).ToString()));
        }

        #endregion

        #region 查找控件

        public void ShowFind(bool isShow)
        {
            // Row 0 of the grid holds the find bar. A height of 28 shows it, and 0 hides it.
            this.CvsPayload.RowDefinitions[0].Height = new GridLength(isShow ? 28 : 0);
            if (isShow)
            {
                // The search is bound to the document that is current now. Reset replaces that
                // document, so a manager built before a reload refers to the discarded one.
                this.find = new Unitls.FindManager(txtPayloadData.Document);
                txtFind.Focus();
            }
        }

        private void txtFind_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Rebuilt on every text change, so the search runs over the document currently shown.
            this.find = new NetAnalyzer.Unitls.FindManager(txtPayloadData.Document);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            ShowFind(false);
        }

        private void txtFind_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // btnNext_Click moves focus to the payload box, so focus is returned here to let
                // Enter repeat the search.
                btnNext_Click(sender, e);
                txtFind.Focus();
            }
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // A match is shown by moving the caret to its end and selecting it in the payload box.
            TextRange result = find.FindNext(txtFind.Text);
            if (result != null)
            {
                txtPayloadData.Focus();
                txtPayloadData.CaretPosition = result.End;
                txtPayloadData.Selection.Select(result.Start, result.End);
            }
            else
            {
                // When no further match is found, the user is told and the position is reset, so
                // the next search starts over.
                NTips.Show(this.Host, "记录重复查找完毕。", 1000);
                find.ResetPosition();
            }
        }
        #endregion

        #region TCPSEQ

        /// <summary>
        /// TCP数据串列表载入
        /// </summary>
        public void LoadTcpSeqlist()
        {
            // The document is cleared before the builder loads the TCP sequence list into it.
            Reset();
            this.PayloadData.LoadTcpSeqlist();
            this.ShowStatus("TCP载荷序列流加载完毕。");
        }

        #endregion

    }
}
