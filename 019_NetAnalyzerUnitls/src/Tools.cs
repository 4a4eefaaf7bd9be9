/*
 * Groups independent static helpers: HTML-to-PDF conversion through Pechkin, byte-level text
 * encoding detection, XML and binary file serialization, DES string encryption with Base64 text,
 * WPF element snapshots to PNG, GDI-to-WPF bitmap conversion, a newest-first log file, QR code
 * generation with ZXing, visual tree search, launching a helper program with a temporary data
 * file, and recursive directory copying. The only shared state is the DES key and IV pair, which
 * Encrypt and Decrypt both read, so the two must stay in step. GetFileType and GetEncodeType both
 * run IsUTF8Bytes before their BOM checks. No method depends on another having been called first.
 */
using System;
using System.IO;
using System.Web;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Security;
using System.Drawing;
using System.Drawing.Printing;
using System.Management;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using Pechkin;
using NetAnalyzer.Ver;
using System.Runtime.CompilerServices;
using NetAnalyzer.Unitls.UI;

namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// Declared static so that BitmapToBitmapSource can be an extension method on
    /// System.Drawing.Bitmap.
    /// </summary>
    public static class Tools
    {
        #region Pdf相关方法
        /// <summary>
        /// Renders the HTML to an A4 PDF and writes it to filePath. horMarg is used for both the
        /// left and right margins, and verMarg for both the top and bottom margins.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void HtmlToPdf(string filePath, string html, bool isOrientation = false, int horMarg = 50, int verMarg = 60)
        {
            // An empty or null input is replaced by the literal text "NULL", so the converter
            // always receives some content and a one-page PDF is still produced.
            if (string.IsNullOrEmpty(html))
                html = "NULL";
            var gc = new GlobalConfig();
            gc.SetMargins(new Margins(horMarg, horMarg, verMarg, verMarg))
                .SetDocumentTitle("A标题")
                .SetPaperSize(PaperKind.A4)
                .SetPaperOrientation(isOrientation)
                .SetOutlineGeneration(true);
            var oc = new ObjectConfig();
            oc.SetCreateExternalLinks(false)
                .SetFallbackEncoding(Encoding.UTF8)
                .SetLoadImages(true)
                .SetScreenMediaType(true)
                .SetPrintBackground(true);
            // The event handlers are attached before Convert is called, so they are in place for
            // any events raised during the conversion.
            var pc = new SimplePechkin(gc);
            pc.Finished += new EventHandlers.FinishEventHandler(pc_Finished);
            pc.Error += new EventHandlers.ErrorEventHandler(pc_Error);
            pc.ProgressChanged += new EventHandlers.ProgressChangedEventHandler(pc_ProgressChanged);
            var buffy = pc.Convert(oc, html);
            // When Convert returns null, nothing is written and no exception is raised, so an
            // earlier file at filePath is left unchanged.
            if (buffy == null)
            {
            }
            else
            {
                try
                {
                    #region
                    // FileMode.Create replaces any existing file at this path.
                    FileStream fileStream = new FileStream(filePath, FileMode.Create);
                    fileStream.Write(buffy, 0, buffy.Length);
                    fileStream.Close();
                    #endregion
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// This handler and the two below are the ones HtmlToPdf attaches. Their bodies do nothing,
        /// so progress, error text and the success flag go no further.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void pc_ProgressChanged(SimplePechkin sender, int progressPercentage, string progressDescription)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void pc_Error(SimplePechkin sender, string value)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void pc_Finished(SimplePechkin sender, bool success)
        {
            if (success)
            {
            }
            else
            {
            }
        }
        #endregion

        /// <summary>
        /// 取得一个文件的编码方式。
        /// </summary>
        /// <param name="FILE_NAME"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Encoding GetFileType(string FILE_NAME)
        {
            // The overload below closes fs through its BinaryReader, so this Close acts on a
            // stream that is already closed, which FileStream permits.
            FileStream fs = new FileStream(FILE_NAME, FileMode.Open, FileAccess.Read);
            Encoding r = GetFileType(fs);
            fs.Close();
            return r;
        }

        /// <summary>
        /// Reads the stream from its current position to its end and picks an encoding. A UTF-8
        /// validity check or a leading EF BB BF selects UTF8, FE FF selects BigEndianUnicode, FF FE
        /// selects Unicode, and anything else falls back to Encoding.Default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Encoding GetFileType(FileStream fs)
        {
            byte[] Unicode = new byte[] { 0xFF, 0xFE, 0x41 };
            byte[] UnicodeBIG = new byte[] { 0xFE, 0xFF, 0x00 };
            byte[] UTF8 = new byte[] { 0xEF, 0xBB, 0xBF }; //带BOM 
            Encoding reVal = Encoding.Default;

            BinaryReader r = new BinaryReader(fs, System.Text.Encoding.Default);
            int i;
            // Converting through a string means a length above int.MaxValue fails TryParse and
            // leaves i at 0. The empty array then passes IsUTF8Bytes and UTF8 is returned; an
            // empty file gives the same result.
            int.TryParse(fs.Length.ToString(), out i);
            byte[] ss = r.ReadBytes(i);
            // The UTF-8 test runs first, and the || stops there when it passes. Pure ASCII content
            // is therefore reported as UTF8.
            if (IsUTF8Bytes(ss) || (ss[0] == 0xEF && ss[1] == 0xBB && ss[2] == 0xBF))
            {
                reVal = Encoding.UTF8;
            }
            else if (ss[0] == 0xFE && ss[1] == 0xFF)
            {
                reVal = Encoding.BigEndianUnicode;
            }
            else if (ss[0] == 0xFF && ss[1] == 0xFE)
            {
                reVal = Encoding.Unicode;
            }
            // Closing the reader also closes fs, so the caller cannot keep using the stream
            // afterwards.
            r.Close();
            return reVal;
        }

        /// <summary>
        /// Checks that the whole array is well-formed UTF-8 framing. charByteCounter holds how many
        /// bytes of the current character are still expected, counting the current one. It is 1
        /// between characters. An empty array or pure ASCII returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsUTF8Bytes(byte[] data)
        {
            int charByteCounter = 1;  //计算当前正分析的字符应还有的字节数
            byte curByte; //当前分析的字节.
            for (int i = 0; i < data.Length; i++)
            {
                curByte = data[i];
                if (charByteCounter == 1)
                {
                    // A lead byte's count of leading 1 bits sets the sequence length. The shift
                    // assigns back to a byte, so high bits drop off. For 0xE4 (11100100), the
                    // shifts give 0xC8 and then 0x90, both with the top bit set, then 0x20; the
                    // count reaches 3, for the lead byte plus two continuations.
                    if (curByte >= 0x80)
                    {
                        //判断当前
                        while (((curByte <<= 1) & 0x80) != 0)
                        {
                            charByteCounter++;
                        }
                        //标记位首位若为非0 则至少以2个1开始 如:110XXXXX...........1111110X　
                        if (charByteCounter == 1 || charByteCounter > 6)
                        {
                            // A count of 1 means a lone 10xxxxxx byte where a lead byte was
                            // expected, as with 0x80. Over 6 comes from 0xFE or 0xFF; 0xFE counts
                            // up to 7.
                            return false;
                        }
                    }
                }
                else
                {
                    //若是UTF-8 此时第一位必须为1
                    if ((curByte & 0xC0) != 0x80)
                    {
                        return false;
                    }
                    // Each byte matching 10xxxxxx uses up one expected byte. When the counter is
                    // back at 1, the next byte must start a new character.
                    charByteCounter--;
                }
            }
            // A counter still above 1 means the data ended partway through a multi-byte sequence.
            // For example, a final lone 0xE4 leaves the counter at 3.
            if (charByteCounter > 1)
            {
                return false;
            }
            return true;
        }
        #region XML反射
        /// <summary>
        /// 反射XML,序列化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="p"></param>
        /// <param name="path"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteByXML<T>(T p, String path)
        {
            // Errors from constructing the serializer, opening the file or serializing are
            // rethrown to the caller. finally closes the stream on every path; a second Close has
            // no effect.
            Stream stream = null;
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(T));
                // FileMode.Create truncates an existing file. FileShare.Read lets other readers
                // open it while it is being written.
                stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
                xs.Serialize(stream, p);
                stream.Close();
            }
            catch (Exception e)
            {
                //处理错误
                throw e;
            }
            finally
            {
                if (stream != null) stream.Close();
            }
        }

        /// <summary>
        /// 反射XML,返序列化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T ReadByXML<T>(string path)
        {
            Stream stream = null;
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(T));
                // Opens with FileShare.Read so that readers can coexist. A missing file raises
                // FileNotFoundException to the caller.
                stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                XmlTextReader xr = new XmlTextReader(stream);
                // With Normalization off, attribute values and line breaks reach the serializer as
                // written in the file.
                xr.Normalization = false;
                // A null resolver means DTD and external entity references are not fetched while
                // reading.
                xr.XmlResolver = null;
                T ret = (T)xs.Deserialize(xr);
                stream.Close();
                return ret;
            }
            catch (Exception e)
            {
                //处理错误
                throw e;
            }
            finally
            {
                if (stream != null) stream.Close();
            }
        }
        #endregion
        #region 二进制序列化  
        /// <summary>
        /// 序列化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="p"></param>
        /// <param name="path"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteByBinary<T>(T p, String path)
        {
            try
            {
                // FileMode.Create overwrites the target. Every object in p's graph must be
                // serializable, or Serialize throws and the exception reaches the caller.
                FileStream stream = new FileStream(path, FileMode.Create);
                BinaryFormatter format = new BinaryFormatter();
                format.Serialize(stream, p);
                stream.Close();
            }
            catch (Exception e)
            {
                //处理错误
                throw e;
            }
        }

        /// <summary>
        /// 反序列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T ReadByBinary<T>(string path)
        {
            try
            {
                T ret;
                FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryFormatter formatter = new BinaryFormatter();
                // The cast throws InvalidCastException when the stored object is not a T.
                ret = (T)formatter.Deserialize(stream);
                stream.Close();
                return ret;
            }
            catch (Exception e)
            {
                //处理错误
                throw e;
            }
        }
        #endregion
        #region DES加密，解密
        /// <summary>
        /// Key and IV text shared by Encrypt and Decrypt. Each is turned into bytes with UTF-8 and
        /// must yield exactly 8 bytes for DES, or CreateEncryptor and CreateDecryptor throw.
        /// Changing either value makes earlier ciphertext undecryptable.
        /// </summary>
        private static string DESkey = "KEY_HERE";  //定义密钥  
        private static string DESIV = "IV__HERE";   /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Encrypt(string src)
        {
            // Empty or null input returns "" without encrypting, and Decrypt treats "" the same
            // way, so the two round-trip.
            if (String.IsNullOrEmpty(src))
                return "";
            string sKey = DESkey;
            string sIV = DESIV;
            byte[] key = Encoding.UTF8.GetBytes(sKey);
            byte[] IV = Encoding.UTF8.GetBytes(sIV);
            string retVal = "";
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            using (MemoryStream mStream = new MemoryStream())
            {
                byte[] inData = System.Text.Encoding.UTF8.GetBytes(src);
                // The provider's defaults apply: CBC mode with PKCS7 padding. Padding always adds
                // 1 to 8 bytes. "hello" (5 bytes) becomes one 8-byte block, which is 12 Base64
                // characters; a 16-byte input grows to 24 bytes, or 32 characters.
                using (CryptoStream cStream = new CryptoStream(mStream, des.CreateEncryptor(key, IV), CryptoStreamMode.Write))
                {
                    cStream.Write(inData, 0, inData.Length);
                    cStream.FlushFinalBlock();
                }
                // The stream is read only after the CryptoStream is disposed, because
                // FlushFinalBlock writes the last padded block into mStream.
                retVal = Convert.ToBase64String(mStream.ToArray());

            }
            return retVal;
        }
        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Decrypt(string src)
        {
            if (String.IsNullOrEmpty(src))
                return "";
            string sKey = DESkey;
            string sIV = DESIV;
            byte[] key = Encoding.UTF8.GetBytes(sKey);
            byte[] IV = Encoding.UTF8.GetBytes(sIV);
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            string outStr = "";
            using (MemoryStream mStream = new MemoryStream())
            {
                // Input that is not valid Base64 throws FormatException to the caller.
                byte[] inData = Convert.FromBase64String(src);
                using (CryptoStream cStream = new CryptoStream(mStream, des.CreateDecryptor(key, IV), CryptoStreamMode.Write))
                {
                    cStream.Write(inData, 0, inData.Length);
                    // A wrong key or IV, or damaged data, usually shows up here as a
                    // CryptographicException from the padding check.
                    cStream.FlushFinalBlock();
                }
                outStr = Encoding.UTF8.GetString(mStream.ToArray());
            }
            return outStr;
        }
        #endregion
        #region 页面快照
        /// <summary>
        /// UI截图
        /// </summary>
        /// <param name="source"></param>
        /// <param name="filePath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SnapShotPNG(UIElement source, string filePath)
        {
            try
            {
                // RenderSize comes from the last layout pass, so the element must already have
                // been measured and arranged.
                double actualHeight = source.RenderSize.Height;
                double actualWidth = source.RenderSize.Width;

                double renderHeight = actualHeight;
                double renderWidth = actualWidth;

                // At 96 dpi, one pixel equals one device-independent unit. The int casts truncate,
                // so a 300.6 by 200.4 element gives a 300 by 200 bitmap.
                RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)renderWidth, (int)renderHeight, 96d, 96d, PixelFormats.Pbgra32);
                // Painting the element through a VisualBrush into a rectangle at (0,0) places it
                // at the bitmap's top-left corner, whatever its offset inside its parent.
                VisualBrush sourceBrush = new VisualBrush(source);

                DrawingVisual drawingVisual = new DrawingVisual();
                DrawingContext drawingContext = drawingVisual.RenderOpen();

                using (drawingContext)
                {
                    drawingContext.DrawRectangle(sourceBrush, null, new Rect(new System.Windows.Point(0, 0), new System.Windows.Point(actualWidth, actualHeight)));
                }
                renderBitmap.Render(drawingVisual);
                PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
                pngEncoder.Frames.Add(BitmapFrame.Create(renderBitmap));
                using (Stream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    pngEncoder.Save(fileStream);
                }
            }
            catch (Exception exc)
            {
                // Failures are shown in a message box and not rethrown, so the caller gets no
                // signal that no file was written.
                MessageBox.Show(exc.Message);
            }
        }
        /// <summary>
        /// UI截图
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] SnapShotPNGToStream(UIElement source)
        {
            try
            {
                // Follows the same rendering steps as SnapShotPNG but returns the PNG bytes in
                // memory.
                double actualHeight = source.RenderSize.Height;
                double actualWidth = source.RenderSize.Width;

                double renderHeight = actualHeight;
                double renderWidth = actualWidth;

                RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)renderWidth, (int)renderHeight, 96d, 96d, PixelFormats.Pbgra32);
                VisualBrush sourceBrush = new VisualBrush(source);

                DrawingVisual drawingVisual = new DrawingVisual();
                DrawingContext drawingContext = drawingVisual.RenderOpen();

                using (drawingContext)
                {
                    drawingContext.DrawRectangle(sourceBrush, null, new Rect(new System.Windows.Point(0, 0), new System.Windows.Point(actualWidth, actualHeight)));
                }
                renderBitmap.Render(drawingVisual);
                PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
                pngEncoder.Frames.Add(BitmapFrame.Create(renderBitmap));
                using (MemoryStream stream = new MemoryStream())
                {
                    pngEncoder.Save(stream);
                    return stream.ToArray();
                }
            }
            catch (Exception exc)
            {
            	// On failure the user sees the message, and the caller receives null.
            	NMessageBox.Show(null, exc.Message, "提示", NMessageButton.OK, null);
                return null;
            }
        }
        #endregion

        #region Image转换
        /// <summary>
        /// GDI release function. It is needed because the handle from GetHbitmap is not freed by
        /// garbage collection.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// 将Bitmap转换为BitmapSource
        /// </summary>
        /// <param name="bmap"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapSource BitmapToBitmapSource(this System.Drawing.Bitmap bmap)
        {
            try
            {
                // GetHbitmap creates a new GDI bitmap handle on each call. The inner finally
                // deletes it even when the conversion throws.
                IntPtr hBitmap = bmap.GetHbitmap();
                try
                {
                    return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    DeleteObject(hBitmap);
                }
            }
            catch (Exception)
            {
                // Any failure, including a bitmap GDI cannot handle, returns null.
                return null;
            }
        }
        /// <summary>
        /// 将保存在磁盘上的图像文件载入后将转换为BitmapSource
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapSource GetBitmapSource(string file)
        {
            // Errors from the Bitmap constructor, such as a missing file or an unsupported format,
            // propagate to the caller. Only conversion failures are turned into null.
            System.Drawing.Bitmap bmap = new System.Drawing.Bitmap(file);
            return BitmapToBitmapSource(bmap);
        }
        #endregion
        #region 字符检测

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetEncodeType(byte[] data, ref Encoding encode)
        {
            // Returns false and leaves encode unchanged for null data or when no rule matches. It
            // returns true after setting encode on a match.
            if (data == null)
                return false;
            byte[] Unicode = new byte[] { 0xFF, 0xFE, 0x41 };
            byte[] UnicodeBIG = new byte[] { 0xFE, 0xFF, 0x00 };
            byte[] UTF8 = new byte[] { 0xEF, 0xBB, 0xBF }; //带BOM 
            byte[] ss = data;
            // The rules are tried in this order: UTF-8 validity or EF BB BF, then FE FF, then FF
            // FE, then a GB2312 range test, then printable ASCII.
            if (IsUTF8Bytes(ss) || (ss[0] == 0xEF && ss[1] == 0xBB && ss[2] == 0xBF))
            {
                encode = Encoding.UTF8;
                return true;
            }
            else if (ss[0] == 0xFE && ss[1] == 0xFF)
            {
                encode = Encoding.BigEndianUnicode;
                return true;
            }
            else if (ss[0] == 0xFF && ss[1] == 0xFE)
            {
                encode = Encoding.Unicode;
                return true;
            }
            else if ((ss[0] >= 0x81 && ss[0] < 0xFE) && (ss[1] >= 0x40 && ss[1] < 0xFE))
            {
                // The first byte must be 0x81 to 0xFD and the second 0x40 to 0xFD. For example, B0
                // A1 fails IsUTF8Bytes, because 0xB0 is a lone continuation byte, and then lands
                // here.
                encode = Encoding.GetEncoding("GB2312");
                return true;
            }
            else if (ss[0] > 0x00 && ss[0] <= 0x7E && ss[1] > 0x00 && ss[1] <= 0x7E && ss[2] > 0x00 && ss[2] <= 0x7E
                && ss[3] > 0x00 && ss[3] <= 0x7E && ss[4] > 0x00 && ss[4] <= 0x7E && ss[5] > 0x00 && ss[5] <= 0x7E
                && ss[6] > 0x00 && ss[6] <= 0x7E && ss[7] > 0x00 && ss[7] <= 0x7E && ss[8] > 0x00 && ss[8] <= 0x7E
                && ss[9] > 0x00 && ss[9] <= 0x7E && ss[10] > 0x00 && ss[10] <= 0x7E && ss[11] > 0x00 && ss[11] <= 0x7E)
            {
                // Only reached when the full data fails the UTF-8 check but its first twelve bytes
                // all fall between 0x01 and 0x7E.
                encode = Encoding.ASCII;
                return true;
            }
            return false;
        }

        #endregion
        #region 日志记录
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Log(string LogInfo)
        {
            string str = "";
            // Reads the existing log so it can be written back after the new entry. Each call
            // rewrites the whole file with the newest entry at the top.
            if (File.Exists(Config.VerLog))
            {
                var sr = new StreamReader(Config.VerLog,System.Text.Encoding.UTF8);
                str = sr.ReadToEnd();
                sr.Close();
            }
            // append is false: the file is recreated, and the old text survives only through str.
            StreamWriter mLogSW = new StreamWriter(Config.VerLog,false,System.Text.Encoding.UTF8);
            mLogSW.WriteLine("Info : " + NetAnalyzerVersion.getVersionAndName);
            mLogSW.WriteLine("Date : " + System.DateTime.Now.ToLocalTime());
            mLogSW.WriteLine("Log   ");
            mLogSW.WriteLine(LogInfo);
            mLogSW.WriteLine("");
            mLogSW.WriteLine(str);
            mLogSW.Close();
        }
        #endregion
        /// <summary>
        /// Builds a 250 by 250 pixel QR code bitmap for msg.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Drawing.Bitmap GenByZXingNet(string msg)
        {
            ZXing.BarcodeWriter write = new ZXing.BarcodeWriter();

            write.Format = ZXing.BarcodeFormat.QR_CODE;//设置条形码编码格式
            // A new writer is created on each call, so adding these hint keys never collides with
            // existing ones. The UTF-8 hint lets non-ASCII text be encoded.
            write.Options.Hints.Add(ZXing.EncodeHintType.CHARACTER_SET, "UTF-8");//定义编码类型
            // Level H gives the highest error correction, which uses more modules for the same
            // message.
            write.Options.Hints.Add(ZXing.EncodeHintType.ERROR_CORRECTION, ZXing.QrCode.Internal.ErrorCorrectionLevel.H);
            write.Options.Height = write.Options.Width = 250;//宽和高定义
            // A margin of 0 leaves no quiet zone around the code, so callers that need one must
            // add it.
            write.Options.Margin = 0;//二维码白色块距离,数值越大块越小      
            ZXing.Common.BitMatrix matr = write.Encode(msg);
            System.Drawing.Bitmap bitmap = write.Write(matr);
            return bitmap;
        }

        /// <summary>
        /// 查找可视树中所有T类型的子元素
        /// </summary>
        public static System.Collections.Generic.List<T> GetChildObjects<T>(DependencyObject obj) where T : DependencyObject
        {
            // Depth-first search that excludes obj itself. Each match is added before its own
            // descendants, so for Panel→[Button→[TextBlock], TextBlock] the TextBlock results come
            // in the order inner, then outer.
            var list = new System.Collections.Generic.List<T>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child is T t) list.Add(t);
                // The search recurses into every child, not just matches, so T elements nested
                // under other types are still found.
                list.AddRange(GetChildObjects<T>(child));
            }
            return list;
        }

        /// <summary>
        /// 把数据写入临时文件(.data), 以文件路径为参数启动程序目录下的 app.exe
        /// </summary>
        public static void StartProcess(string app, byte[] data, Window owner)
        {
            try
            {
                // A random file name keeps concurrent calls from overwriting each other's data.
                // The file is left in place for the started program to read.
                string file = Path.Combine(Config.TmpCacheDir, Path.GetRandomFileName() + ".data");
                File.WriteAllBytes(file, data);
                // The path is quoted so that spaces in TmpCacheDir arrive as a single argument.
                System.Diagnostics.Process.Start(Path.Combine(Config.ProcessPath, app + ".exe"), "\"" + file + "\"");
            }
            catch (Exception ex)
            {
                // Write and start errors, such as a missing exe, are shown to the user over owner
                // and not rethrown.
                NMessageBox.Show(owner, ex.Message, "提示", NMessageButton.OK, NMesageIcon.Error);
            }
        }

        /// <summary>
        /// 复制目录内容(含子目录)到目标目录, overwrite 为 false 时不覆盖已有文件
        /// </summary>
        public static void DirCopy(string srcDir, string dstDir, bool overwrite)
        {
            // CreateDirectory does nothing when dstDir already exists, so copying into an existing
            // tree works.
            Directory.CreateDirectory(dstDir);
            foreach (string file in Directory.GetFiles(srcDir))
            {
                string dst = Path.Combine(dstDir, Path.GetFileName(file));
                // With overwrite false, existing targets are skipped here, so File.Copy is never
                // asked to overwrite and does not throw for them.
                if (overwrite || !File.Exists(dst)) File.Copy(file, dst, overwrite);
            }
            foreach (string dir in Directory.GetDirectories(srcDir))
            {
                // Recurses with the same overwrite flag. For example, srcDir\a\b.txt ends up at
                // dstDir\a\b.txt.
                DirCopy(dir, Path.Combine(dstDir, Path.GetFileName(dir)), overwrite);
            }
        }

        /// <summary>
        /// 取路径的最后一级目录名
        /// </summary>
        public static string GetLastSubDir(string dir)
        {
            // DirectoryInfo.Name gives the last path segment, so C:\x\y yields y. The directory
            // does not have to exist.
            return new DirectoryInfo(dir).Name;
        }
    }
}
