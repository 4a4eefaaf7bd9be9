/*
 * A ribbon window that takes text from an input box, runs a chosen conversion on it (encoding,
 * decoding, hashing or formatting), and shows each result as a titled pair of paragraphs at the
 * top of a rich text document. Byte results are shown as hex text followed by three buttons. Each
 * button carries a PayloadTag holding the bytes and their paragraph. The copy and show handlers
 * use that tag to place a new paragraph right after the payload, and the save handler uses it to
 * write the bytes to a file. The current text encoding lives in Config.Common.EncodingStr: the
 * encoding toggles write it, and UpdateEncodingButtons reflects it and then raises ChangeEnocde.
 * Files can also be opened as text or as bytes, and either action replaces everything shown.
 */
using Fluent;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Tools = NetAnalyzer.Unitls.Tools;
using Button = Fluent.Button;
using ToggleButton = Fluent.ToggleButton;
using MenuItem = Fluent.MenuItem;
using UI = NetAnalyzer.Unitls.UI;

using NetAnalyzer.Components;
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Convert
{
    public partial class MainWindow : RibbonWindow
    {

        /// <summary>
        /// Invoked with no arguments at the end of every UpdateEncodingButtons call, but only when
        /// it is non-null. Property assignments by a caller happen after the constructor returns,
        /// so the constructor's own call always skips it.
        /// </summary>
        public OptionHandler ChangeEnocde { get; set; }


        public MainWindow()
        {
            this.InitializeComponent();

            // Swaps in a PayloadFlowDocument. Every later Add and Insert goes through
            // txtContent.Document, so all output ends up in this document type.
            txtContent.Document = new NetAnalyzer.Components.Payload.PayloadFlowDocument();

            // Sets the toggle states from the stored encoding before the user has clicked
            // anything.
            UpdateEncodingButtons();

            ctrAbout.SetInfo(new BitmapImage(IconUrl.Icon), "AboutTitle", "AboutInfo");

            txtInput.Background = txtContent.Background = new SolidColorBrush(Config.Theme.General_Background);
            txtInput.Foreground = txtContent.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            contentSplitter.Background = new SolidColorBrush(Config.Theme.BorderColor);
        }


        /// <summary>
        /// Clears all output by replacing the whole document instead of removing its blocks one by
        /// one.
        /// </summary>
        void ClearContent()
        {
            txtContent.Document = new NetAnalyzer.Components.Payload.PayloadFlowDocument();
        }

        /// <summary>
        /// Adds the message as its own paragraph at the end of the document, unlike InsertData,
        /// which puts results at the top.
        /// </summary>
        public void Print(string msg)
        {
            Config.Common.EnCode.GetBytes(msg);
            AppendText(msg, string.Empty);
        }

        public void Input(string msg)
        {
            this.txtInput.Text = msg;
        }

        /// <summary>
        /// Adds a paragraph at the end that shows the bytes as hex, with the copy, show and save
        /// buttons after it.
        /// </summary>
        public void Print(byte[] data)
        {
            Paragraph p = new Paragraph();
            this.AppendPayload(p, data);

            txtContent.Document.Blocks.Add(p);
        }



        /// <summary>
        /// Puts the two strings into one paragraph as consecutive runs, e first. Callers in this
        /// class pass an empty second string.
        /// </summary>
        void AppendText(string e, string o)
        {
            Paragraph p = new Paragraph();
            p.Inlines.Add(new Run(e));
            p.Inlines.Add(new Run(o));
            txtContent.Document.Blocks.Add(p);
        }

        /// <summary>
        /// Fills p with the hex text and then three buttons separated by tabs. Each button gets its
        /// own PayloadTag pointing to the same array and the same paragraph, which is how its
        /// handler finds both the data and where to insert output.
        /// </summary>
        void AppendPayload(Paragraph p, byte[] data)
        {
            var tp = FormatTools.ConvertToHexText(data, true);

            p.Inlines.Add(string.Format("{0}", tp));

            Button btnCpy = CreatePayloadButton(data, p, "复制", new BitmapImage(new Uri("pack://application:,,,/Convert;component/Images/Cpy16.png", UriKind.Absolute)), OnCopyClick);
            p.Inlines.Add(btnCpy);
            p.Inlines.Add("\t");
            Button bSave = CreatePayloadButton(data, p, "显示", new BitmapImage(new Uri("pack://application:,,,/Convert;component/Images/atom-100.png", UriKind.Absolute)), OnShowImageClick);
            p.Inlines.Add(bSave);
            p.Inlines.Add("\t");
            // Writes the tagged bytes to the chosen path exactly as they are; if the dialog is
            // cancelled, nothing is written.
            Button bHex = CreatePayloadButton(data, p, "保存", new BitmapImage(new Uri("pack://application:,,,/Convert;component/Images/Save16.png", UriKind.Absolute)), (s, e) =>
            {
                PayloadTag tag = (s as Button).Tag as PayloadTag;
                System.Windows.Forms.SaveFileDialog dig = new System.Windows.Forms.SaveFileDialog();
                if (dig.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    File.WriteAllBytes(dig.FileName, tag.GetData());
                }
            });

            p.Inlines.Add(bHex);
            p.Inlines.Add("\t");
        }

        /// <summary>
        /// Builds one payload button with a fresh PayloadTag as its Tag, so shared handlers such as
        /// OnCopyClick can read the bytes and paragraph from the sender alone.
        /// </summary>
        private Button CreatePayloadButton(byte[] data, Paragraph p, string v, BitmapImage bitmapImage, RoutedEventHandler routedEventHandler)
        {
            PayloadTag tag = new PayloadTag();
            tag.SetParagraph(p);
            tag.SetData(data);

            Button b = new Button()
            {
                Tag = tag,
                SizeDefinition = new RibbonControlSizeDefinition("0"),
                Header = v,
                Icon = bitmapImage,
            };
            b.Click += routedEventHandler;
            b.Cursor = Cursors.Arrow;
            b.BorderBrush = new SolidColorBrush(Colors.Black);
            b.BorderThickness = new Thickness(0.5);
            return b;
        }

        /// <summary>
        /// Unchecks all six toggles, then checks the one matching EncodingStr, compared in upper
        /// case. For example, "utf-8-nobom" becomes "UTF-8-NOBOM" and checks btnUtf8_nbom. An
        /// unrecognised value checks the ASCII toggle but leaves EncodingStr as it was.
        /// </summary>
        void UpdateEncodingButtons()
        {
            btnAscii.IsChecked = btnUtf8.IsChecked = btnUtf8_nbom.IsChecked = btnGb2312.IsChecked = btnBig5.IsChecked = btnUnicode.IsChecked = false;

            switch (Config.Common.EncodingStr.ToUpper())
            {
                case "ASCII":
                    btnAscii.IsChecked = true;
                    break;
                case "UTF-8":
                    btnUtf8.IsChecked = true;

                    break;
                case "UTF-8-NOBOM":
                    btnUtf8_nbom.IsChecked = true;
                    break;
                case "GB2312":
                    btnGb2312.IsChecked = true;
                    break;
                case "BIG5":
                    btnBig5.IsChecked = true;
                    break;
                case "UNICODE":
                    btnUnicode.IsChecked = true;
                    break;
                default:
                    btnAscii.IsChecked = true;
                    break;
            }

            if (ChangeEnocde != null)
                ChangeEnocde();
        }

        /// <summary>
        /// The clicked toggle's Tag becomes the stored encoding name. The reset that follows
        /// re-checks the matching toggle, so clicking the one already checked leaves it checked
        /// instead of turning it off.
        /// </summary>
        void OnEncodingClick(object ss, RoutedEventArgs e)
        {
            if (ss is ToggleButton)
            {
                ToggleButton btn = ss as ToggleButton;
                Config.Common.EncodingStr = btn.Tag.ToString();
                UpdateEncodingButtons();
            }
        }

        /// <summary>
        /// For each accepted sender type, the Header becomes the result title and the Tag selects
        /// the conversion in InsertData. Any other sender only shows a tip for 3000 ms.
        /// </summary>
        private void OnConvertClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button)
            {
                var t = sender as Button;
                InsertData(t.Header.ToString(), t.Tag.ToString());
            }
            else if (sender is SplitButton)
            {
                var t = sender as SplitButton;
                InsertData(t.Header.ToString(), t.Tag.ToString());
            }
            else if (sender is MenuItem)
            {
                var n = sender as MenuItem;
                InsertData(n.Header.ToString(), n.Tag.ToString());
            }
            else
            {
                UI.NTips.Show(this, "未定义的操作" + sender.ToString(), 3000);
            }
        }


        /// <summary>
        /// Does nothing when the input is empty. Each case replaces cont with its result, and an
        /// unlisted Codetype leaves the input text to be shown as it is. An exception's message
        /// becomes the result text, so a failed conversion still produces a titled entry.
        /// </summary>
        public void InsertData(string title, string Codetype)
        {
            if (string.IsNullOrEmpty(txtInput.Text))
                return;
            string cont = txtInput.Text;
            bool isBin = false;


            try
            {
                switch (Codetype)
                {
                    case "Base64Ecode":
                        cont = ConvertTools.EnBase64(cont);
                        break;
                    case "Base64Dcode":
                        cont = ConvertTools.DeBase64(cont);
                        break;
                    case "Base64Dcodebytes":
                        // Sets isBin through the out parameter. The text it returns is parsed back
                        // into bytes further down.
                        cont = ConvertTools.DeBase64ByteArry(cont, out isBin);
                        break;
                    case "QPEcode":
                        cont = QuotedPrintable.Encode(cont, Config.Common.EnCode);
                        break;
                    case "QPDcode":
                        cont = QuotedPrintable.Decode(cont, Config.Common.EnCode);
                        break;
                    case "StrToArry":
                        // Only flags the input as binary. Parsing it into bytes happens below,
                        // inside its own try, so a parse error is shown as that entry's text.
                        isBin = true;
                        break;
                    case "HTMLEcode":
                        cont = ConvertTools.HtmlEncode(cont);
                        break;
                    case "HTMLDecode":
                        cont = ConvertTools.HtmlDecode(cont);
                        break;
                    case "UrlEncode":
                        cont = ConvertTools.UrlEncode(cont);
                        break;
                    case "UrlDecode":
                        cont = ConvertTools.UrlDecode(cont);
                        break;
                    case "MD5Sha1":
                        cont = string.Format("MD5:{0}\r\nSHA1:{1}", ConvertTools.MD5(cont), ConvertTools.SHA1(cont));
                        break;
                    case "JsonFormat":
                        cont = ConvertTools.FormatJson(cont);
                        break;
                    case "XMLFormat":
                        cont = ConvertTools.FormatXml(cont);
                        break;
                    case "HTMLFormat":
                        cont = ConvertTools.FormatHTML(cont);
                        break;
                    case "NOHTMLFormat":
                        cont = ConvertTools.NoHTML(cont);
                        break;
                    case "Crc32":
                        cont = ConvertTools.Crc32(cont);
                        break;
                    case "CookieFormat":
                        cont = ConvertTools.CookieFormat(cont);
                        break;
                }
            }
            catch (Exception err)
            {
                cont = err.Message;
            }



            // Header paragraph holding the bold title. It is filled with the theme header colour,
            // fading into DimGray.
            Paragraph paragraph1 = new Paragraph();
            paragraph1.Margin = new Thickness(4);
            paragraph1.Padding = new Thickness(4);
            paragraph1.Background = new LinearGradientBrush(Config.Theme.Header_BackGround, Colors.DimGray, 0);

            Run run1 = new Run(title);
            run1.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
            run1.FontWeight = FontWeights.Bold;
            paragraph1.Inlines.Add(run1);



            Paragraph paragraph2 = new Paragraph();
            paragraph2.Margin = new Thickness(0);
            paragraph2.Padding = new Thickness(8);

            // When isBin is false, the fixed text "decode error" is shown in place of cont, and
            // this also replaces any exception message stored in cont.
            if (Codetype == "Base64Dcodebytes")
            {
                if (isBin)
                {
                    var barry = FormatTools.StrToArry(cont);
                    AppendPayload(paragraph2, barry);
                }
                else
                {
                    Run run3 = new Run("decode error");
                    paragraph2.Inlines.Add(run3);
                }
            }
            else if (isBin && Codetype == "StrToArry")
            {
                try
                {
                    byte[] data = FormatTools.StrToArry(cont);
                    AppendPayload(paragraph2, data);
                }
                catch (Exception err)
                {
                    Run run3 = new Run(err.Message);
                    paragraph2.Inlines.Add(run3);
                }
            }
            else
            {
                Run run3 = new Run(cont);
                paragraph2.Inlines.Add(run3);
            }


            // Newest entries go to the top. In an empty document both paragraphs are simply added.
            // Otherwise the header goes before the current first block and the body after the
            // header, and the header must be inserted first for InsertAfter to find it.
            if (txtContent.Document.Blocks.Count() == 0)
            {
                txtContent.Document.Blocks.Add(paragraph1);
                txtContent.Document.Blocks.Add(paragraph2);
            }
            else
            {
                Block cb = txtContent.Document.Blocks.First();
                txtContent.Document.Blocks.InsertBefore(cb, paragraph1);
                txtContent.Document.Blocks.InsertAfter(paragraph1, paragraph2);
            }
        }


        /// <summary>
        /// Builds an indented paragraph with a grey left border and a grey title line, then adds an
        /// image for "Img" or decoded text for "Plantext"; any other Codetype adds only the title.
        /// Callers pass the pointer returned by InsertParagraphBreak, which is at the start of a
        /// new empty paragraph after the payload. Inserting before that paragraph places the output
        /// between the payload and the empty one.
        /// </summary>
        public void InsertData(TextPointer pt, string title, string Codetype, byte[] data, Bitmap bitmap)
        {
            Paragraph paragraph = new Paragraph();
            paragraph.BorderThickness = new Thickness(4, 0, 0, 0);
            paragraph.Margin = new Thickness(10, 4, 30, 4);
            paragraph.Padding = new Thickness(8);
            paragraph.BorderBrush = new SolidColorBrush(Colors.LightGray);
            paragraph.Foreground = new SolidColorBrush(Colors.DarkOrange);

            Run run1 = new Run("指令:" + title + "\r\n");
            run1.Foreground = new SolidColorBrush(Colors.Gray);
            paragraph.Inlines.Add(run1);

            if (Codetype == "Img")
            {
                System.Windows.Controls.Image image = new System.Windows.Controls.Image();

                // The image width is taken from the bitmap's pixel width, and MaxWidth limits it
                // to 600. For example, a 1200-pixel-wide bitmap is drawn 600 wide.
                image.Width = bitmap.Width;
                image.MaxWidth = 600;
                image.Source = Tools.BitmapToBitmapSource(bitmap);

                paragraph.Inlines.Add(image);
            }
            else if (Codetype == "Plantext")
            {
                // Decodes with the encoding selected at click time, so the same bytes can read
                // differently after switching encodings.
                Run run2 = new Run(Config.Common.EnCode.GetString(data));
                paragraph.Inlines.Add(run2);
            }

            pt.Paragraph.SiblingBlocks.InsertBefore(pt.Paragraph, paragraph);
        }

        /// <summary>
        /// Holds a payload button's byte array and the paragraph that shows it, and is stored as
        /// that button's Tag.
        /// </summary>
        private class PayloadTag
        {

            public byte[] GetData()
            {
                return data;
            }

            public void SetData(byte[] value)
            {
                this.data = value;
            }

            public Paragraph GetParagraph()
            {
                return paragraph;
            }

            public void SetParagraph(Paragraph value)
            {
                this.paragraph = value;
            }

            byte[] data;
            Paragraph paragraph;
        }

        void OnExitClick(object e, RoutedEventArgs o)
        {
            this.Close();
        }

        /// <summary>
        /// Clears the output before showing the dialog, so cancelling still leaves an empty view.
        /// The whole file is read as one string and added as a single paragraph.
        /// </summary>
        void OnOpenClick(object e, RoutedEventArgs o)
        {
            ClearContent();

            System.Windows.Forms.OpenFileDialog dig = new System.Windows.Forms.OpenFileDialog();
            dig.Filter = "文本文件|*.txt";
            if (dig.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                AppendText(File.ReadAllText(dig.FileName), string.Empty);
            }
        }

        /// <summary>
        /// Clears the output and uses the same dialog as OnOpenClick, but reads the raw bytes and
        /// shows them as a payload paragraph with buttons.
        /// </summary>
        void OnOpenAsBinaryClick(object e, RoutedEventArgs o)
        {
            ClearContent();

            System.Windows.Forms.OpenFileDialog dig = new System.Windows.Forms.OpenFileDialog();
            dig.Filter = "文本文件|*.txt";
            if (dig.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Paragraph p = new Paragraph();

                byte[] barry = File.ReadAllBytes(dig.FileName);
                this.AppendPayload(p, barry);

                txtContent.Document.Blocks.Add(p);
            }
        }

        void OnClearClick(object e, RoutedEventArgs o)
        {
            ClearContent();
        }

        void OnSelectAllClick(object e, RoutedEventArgs o)
        {
            this.txtContent.SelectAll();
            this.txtContent.Focus();
        }

        /// <summary>
        /// Decodes the tagged bytes as text and inserts the result as a new block just after the
        /// payload paragraph.
        /// </summary>
        void OnCopyClick(object e, RoutedEventArgs o)
        {
            PayloadTag @object = (e as Button).Tag as PayloadTag;
            InsertData(@object.GetParagraph().ContentEnd.InsertParagraphBreak(), "复制", "Plantext", @object.GetData(), null);
        }

        /// <summary>
        /// Tries to decode the bytes as a standard image format first and as WebP second. If both
        /// fail, the NoImg resource is shown instead.
        /// </summary>
        void OnShowImageClick(object e, RoutedEventArgs o)
        {
            PayloadTag @object = (e as Button).Tag as PayloadTag;

            Bitmap bitmap = NetAnalyzer.Convert.Properties.Resources.NoImg;
            try
            {
                bitmap = System.Drawing.Image.FromStream(new MemoryStream(@object.GetData())) as Bitmap;
            }
            catch (Exception)
            {
                //原始方法无法打开，则尝试使用 Imazen.WebP 进行打开
                try
                {
                    Imazen.WebP.SimpleDecoder sd = new Imazen.WebP.SimpleDecoder();
                    bitmap = sd.DecodeFromBytes(@object.GetData(), @object.GetData().Length);
                }
                catch (Exception)
                {

                }
            }

            // Inserts the image just after the payload paragraph, in the same way OnCopyClick
            // inserts its text.
            InsertData(@object.GetParagraph().ContentEnd.InsertParagraphBreak(), "显示", "Img", null, bitmap);
        }


    }

}
