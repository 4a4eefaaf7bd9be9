/*
 * Static helpers that turn text or bytes into encoded, hashed, reformatted or parsed forms, mostly
 * returning strings. Many string methods turn text into bytes with the shared Config.Common.EnCode
 * setting, so the same input can give different Base64, URL, MD5, SHA1 and CRC32 results when that
 * setting changes; SHA1_Grph and SHA1_UTF8 always use UTF-8 instead. String overloads convert to
 * bytes and hand off to the byte[] overloads. Methods with a try block report failure in their
 * return value instead of throwing: the exception message, a fixed notice, or null from
 * HexStrToBytes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using NetAnalyzer.Unitls.Common;
using System.Security.Cryptography;
using System.Windows.Media;
using NetAnalyzer.Unitls.UI;


namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// 转换工具类
    /// </summary>
    public static class ConvertTools
    {
        #region 编码|解码

        /// <summary>
        /// 根据当前设置的编码进行base64编码
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string EnBase64(string src)
        {
            // Any exception from the configured encoding is caught and its Message is returned in
            // place of Base64 text, so the result looks like ordinary output to the caller.
            try
            {
                byte[] d = Config.Common.EnCode.GetBytes(src);
                return System.Convert.ToBase64String(d);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 根据当前设置的编码进行base64解码
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string DeBase64(string src)
        {
            // Input that is not valid Base64, such as a wrong length or characters outside the
            // alphabet, makes FromBase64String throw FormatException, and that message is returned
            // as the result. Decoded bytes that are not valid in the configured encoding are
            // handled by that encoding's own fallback rather than raising an error here.
            try
            {
                byte[] d = System.Convert.FromBase64String(src);
                return Config.Common.EnCode.GetString(d);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 转换成字节流返回
        /// </summary>
        /// <param name="src"></param>
        /// <param name="IsSuccess"></param>
        /// <returns></returns>
        public static string DeBase64ByteArry(string src, out bool IsSuccess)
        {
            // Unlike DeBase64, the out flag tells the caller whether the string is formatted data
            // or an exception message. The raw bytes go to FormatTools.RawDataFormat without being
            // decoded as text.
            try
            {
                byte[] d = System.Convert.FromBase64String(src);
                IsSuccess = true;
                return FormatTools.RawDataFormat(d);
            }
            catch (Exception ex)
            {
                IsSuccess = false;
                return ex.Message;
            }
        }

        /// <summary>
        /// 根据当前设置的编码进行url编码
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string UrlEncode(string src)
        {
            // Text is turned into bytes with the configured encoding and those bytes are
            // percent-escaped, with spaces becoming '+'. With a UTF-8 setting, "a é" gives
            // "a+%c3%a9".
            return HttpUtility.UrlEncode(src, Config.Common.EnCode);
        }

        /// <summary>
        /// 根据当前设置的编码进行url解码
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string UrlDecode(string src)
        {
            // '+' becomes a space, and %XX sequences are turned back into bytes that are read with
            // the configured encoding. Non-ASCII text therefore round-trips only if encoding and
            // decoding use the same setting.
            return HttpUtility.UrlDecode(src, Config.Common.EnCode);
        }

        /// <summary>
        /// 根据当前设置的编码进行html编码
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string HtmlEncode(string src)
        {
            // Characters such as <, > and & become entity references, so "<a>" becomes
            // "&lt;a&gt;".
            return HttpUtility.HtmlEncode(src);//不需要设置编码方式
        }

        /// <summary>
        /// 根据当前设置的编码进行解码
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string HtmlDecode(string src)
        {
            return HttpUtility.HtmlDecode(src);
        }
        #endregion

        #region 加密|签名算法
        /// <summary>
        /// 计算字符串的MD5值
        /// </summary>
        /// <param name="src"></param>
        /// <returns>MD5值</returns>
        public static string MD5(string src)
        {
            byte[] bytes = new byte[0];
            // The hash covers the bytes of the configured encoding, so non-ASCII text hashes
            // differently when that setting changes.
            bytes = Config.Common.EnCode.GetBytes(src);//按照判定的编码方式
            return MD5(bytes);
        }

        /// <summary>
        /// 计算字符串的MD5值
        /// </summary>
        /// <param name="src"></param>
        /// <returns>MD5值</returns>
        public static string MD5(byte[] src)
        {
            //初始化MD5
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // ComputeHash gives 16 bytes. BitConverter.ToString writes them as uppercase hex pairs
            // joined by hyphens, 47 characters in all; for example, bytes {0x0A, 0xFF} would read
            // "0A-FF".
            byte[] buf = md5.ComputeHash(src);
            string str = System.BitConverter.ToString(buf);
            return str;
        }
        /// <summary>
        /// 计算SHA1
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string SHA1(string src)
        {
            byte[] bytes = new byte[0];
            // Like MD5(string), the hash depends on the configured encoding.
            bytes = Config.Common.EnCode.GetBytes(src);//按照判定的编码方式
            return SHA1(bytes);

        }



        /// <summary>
        /// SHA1_Grph摘要
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string SHA1_Grph(string src)
        {
            byte[] bt = new byte[0];
            // UTF-8 is fixed here, so the result does not follow the configured encoding that
            // SHA1(string) uses.
            bt = System.Text.Encoding.UTF8.GetBytes(src);
            SHA1 sha1 = new SHA1Managed();
            List<byte> bs = new List<byte>();
            byte[] buf = sha1.ComputeHash(bt);
            bs.AddRange(buf);


            // Each of the 5 rounds hashes every byte collected so far and appends the 20-byte
            // digest. The first round hashes 20 bytes and the fifth hashes 100, so the list ends
            // with 6 × 20 = 120 bytes.
            for (int i = 0; i < 5; i++)
            {
                buf = sha1.ComputeHash(bs.ToArray());
                bs.AddRange(buf);
            }


            StringBuilder sr = new StringBuilder();
            sr.AppendFormat("{0}\r\n", "".PadLeft(20, '-'));
            // The output has one row per 20 bytes, so 6 rows sit between two lines of 20 dashes. A
            // line break is written before each row, and another line break plus a newline after
            // it, which leaves blank lines between rows.
            for (int i = 0; i < bs.Count; i++)
            {
                if (i % 20 == 0)
                {
                    sr.Append("\r\n");
                }

                // Only printable ASCII from 0x21 to 0x7E is shown as itself. Every other byte
                // prints as a space, so each row is exactly 20 characters wide.
                if (bs[i] < 0x21 || bs[i] > 0x7e)
                {
                    sr.Append(" ");//不可见字符用空格代替
                }
                else
                {
                    sr.Append(((char)bs[i]));//可见字符直接显示
                }

                if (i % 20 == 19)
                {
                    sr.AppendLine("\r\n");
                }
            }

            sr.AppendFormat("{0}\r\n", "".PadLeft(20, '-'));
            return sr.ToString();

        }


        /// <summary>
        /// utf8计算SHA1
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string SHA1_UTF8(string src)
        {
            byte[] bytes = new byte[0];
            bytes = System.Text.Encoding.UTF8.GetBytes(src);
            return SHA1(bytes);

        }


        /// <summary>
        /// 计算SHA1
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string SHA1(byte[] src)
        {
            //初始化SHA1
            SHA1 sha1 = new SHA1Managed();

            // The 20-byte digest becomes 59 characters of uppercase hex with hyphens.
            byte[] buf = sha1.ComputeHash(src);
            string str = System.BitConverter.ToString(buf);
            return str;
        }
        #endregion

        #region 格式化算法

        /// <summary>
        /// 格式化json字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string FormatJson(string str)
        {
            try
            {
                // Deserializing without a target type builds a generic token tree. That tree is
                // then written back indented with 4 spaces, keeping key order but not the original
                // spacing.
                JsonSerializer serializer = new JsonSerializer();

                TextReader tr = new StringReader(str);
                JsonTextReader jtr = new JsonTextReader(tr);
                object obj = serializer.Deserialize(jtr);
                // A null result, for example from the JSON literal null, skips reformatting and
                // returns the input unchanged.
                if (obj != null)
                {
                    StringWriter textWriter = new StringWriter();
                    JsonTextWriter jsonWriter = new JsonTextWriter(textWriter)
                    {
                        Formatting = Newtonsoft.Json.Formatting.Indented,
                        Indentation = 4,
                        IndentChar = ' '
                    };
                    serializer.Serialize(jsonWriter, obj);
                    return textWriter.ToString();
                }

                return str;
            }
            catch (Exception ex)
            {
                // Malformed JSON ends here. The reader's exception message, which names the line
                // and position, is returned as the text.
                return ex.Message;
            }
        }


        /// <summary>
        /// 格式化XML
        /// </summary>
        /// <param name="sUnformattedXml"></param>
        /// <returns></returns>
        public static string FormatXml(string sUnformattedXml)
        {
            try
            {
                XmlDocument xd = new XmlDocument();
                // With no resolver, external DTDs and entities that the document refers to are not
                // fetched while it loads.
                xd.XmlResolver = null;
                xd.LoadXml(sUnformattedXml);
                StringBuilder sb = new StringBuilder();
                StringWriter sw = new StringWriter(sb);
                XmlTextWriter xtw = null;
                // The writer is closed in finally, so its output is flushed into sb before sb is
                // read. It is also released when WriteTo throws.
                try
                {
                    xtw = new XmlTextWriter(sw);
                    xtw.Formatting = System.Xml.Formatting.Indented;
                    xtw.Indentation = 4;
                    xtw.IndentChar = ' ';
                    xd.WriteTo(xtw);
                }
                finally
                {
                    if (xtw != null)
                        xtw.Close();
                }

                return sb.ToString();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 格式化html代码
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string FormatHTML(string src)
        {
            try
            {

                // Any exception from the HTML parse or the writer comes back as its message text.
                return HtmlFormater.FormatHtml(src, true);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

        }

        /// <summary>
        /// 去除代码中的HTML标记
        /// </summary>
        /// <param name="Htmlstring"></param>
        /// <returns></returns>
        public static string NoHTML(string Htmlstring)
        {
            try
            {
                // A null argument throws here, and the exception message is returned. An empty
                // string skips every step and comes back unchanged.
                if (Htmlstring.Length > 0)
                {
                    // Without RegexOptions.Singleline, the lazy .*? cannot cross a line break. A
                    // script is removed with its body only when both tags are on one line;
                    // otherwise the next step strips just its tags.
                    Htmlstring = Regex.Replace(Htmlstring, @"<script[^>]*?>.*?</script>", "", RegexOptions.IgnoreCase); //删除HTML中的所有脚本
                    // This removes everything from a '<' to the next '>', so "a < b > c" becomes
                    // "a  c".
                    Htmlstring = Regex.Replace(Htmlstring, @"<(.[^>]*)>", "", RegexOptions.IgnoreCase); //删除所有HTML标签
                    // A CR or LF is dropped only when whitespace follows it, together with that
                    // whitespace. "a\r\n  b" becomes "ab", while a newline followed directly by
                    // text stays.
                    Htmlstring = Regex.Replace(Htmlstring, @"([\r\n])[\s]+", "", RegexOptions.IgnoreCase); //删除所有空格
                    // Leftover comment markers are cleared: "-->" is removed here, and the next
                    // step removes "<!--" with the rest of its line, since '.' stops at a line
                    // break.
                    Htmlstring = Regex.Replace(Htmlstring, @"-->", "", RegexOptions.IgnoreCase); //删除HTML注释标记
                    Htmlstring = Regex.Replace(Htmlstring, @"<!--.*", "", RegexOptions.IgnoreCase); //删除HTML注释标记
                    // Entities are decoded only after tags are stripped, so a decoded "&lt;b&gt;"
                    // stays as the text "<b>".
                    Htmlstring = Regex.Replace(Htmlstring, @"&(quot|#34);", "\"", RegexOptions.IgnoreCase); //替换标记
                    // &amp; is decoded before &lt; and &gt;, so "&amp;lt;" turns into "&lt;" here
                    // and then into "<" on the next step.
                    Htmlstring = Regex.Replace(Htmlstring, @"&(amp|#38);", "&", RegexOptions.IgnoreCase); //替换标记
                    Htmlstring = Regex.Replace(Htmlstring, @"&(lt|#60);", "<", RegexOptions.IgnoreCase); //替换标记
                    Htmlstring = Regex.Replace(Htmlstring, @"&(gt|#62);", ">", RegexOptions.IgnoreCase); //替换标记
                    Htmlstring = Regex.Replace(Htmlstring, @"&(nbsp|#160);", " ", RegexOptions.IgnoreCase); //替换标记
                    Htmlstring = Regex.Replace(Htmlstring, @"&(iexcl|#161);", "\xa1", RegexOptions.IgnoreCase); //替换标记
                    Htmlstring = Regex.Replace(Htmlstring, @"&(cent|#162);", "\xa2", RegexOptions.IgnoreCase); //替换标记
                    Htmlstring = Regex.Replace(Htmlstring, @"&(pound|#163);", "\xa3", RegexOptions.IgnoreCase); //替换标记
                    Htmlstring = Regex.Replace(Htmlstring, @"&(copy|#169);", "\xa9", RegexOptions.IgnoreCase); //替换标记
                    // Any numeric reference not decoded above, such as "&#8364;", is removed
                    // outright rather than turned into its character.
                    Htmlstring = Regex.Replace(Htmlstring, @"&#(\d+);", "", RegexOptions.IgnoreCase);
                    Htmlstring = Regex.Replace(Htmlstring, @"&#(\d+);", "", RegexOptions.IgnoreCase);
                    Htmlstring.Replace("<", "");
                    Htmlstring.Replace(">", "");
                }

                return Htmlstring;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }


        /// <summary>
        /// 计算字符串的crc32值
        /// </summary>
        /// <param name="src"></param>
        /// <returns>crc32</returns>
        public static string Crc32(string src)
        {
            // The bytes come from the configured encoding, as in MD5(string).
            byte[] bytes = Config.Common.EnCode.GetBytes(src);//按照判定的编码方式
            return Crc32(bytes);
        }


        /// <summary>
        /// 计算字符串的crc32值
        /// </summary>
        /// <param name="data"></param>
        /// <returns>crc32</returns>
        public static string Crc32(byte[] data)
        {
            // Returns the decimal text of Crc32.Compute; Crc32_uint below calls ComputeUint
            // instead.
            return NetAnalyzer.Unitls.Common.Crc32.Compute(data).ToString();
        }

        /// <summary>
        /// crc32值
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string Crc32_uint(byte[] data)
        {
            return NetAnalyzer.Unitls.Common.Crc32.ComputeUint(data).ToString();
        }

        /// <summary>
        /// 去格式化cookie为列表文本
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string CookieFormat(string src)
        {
            try
            {
                // RemoveEmptyEntries lets a trailing ';' or ";;" pass, but a piece of only spaces,
                // such as the tail of "a=1; ", is kept and has no '='.
                string[] lines = src.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                List<string> waitToFormatKeys = new List<string>();
                List<string> waitToFormatValues = new List<string>();
                foreach (string line in lines)
                {
                    // The limit of 2 keeps any later '=' in the value, so "t=a=b" gives key "t"
                    // and value "a=b". A piece with no '=' has no kvs[1], so it throws
                    // IndexOutOfRangeException, which is caught below.
                    string[] kvs = line.Split(new char[] { '=' }, 2);
                    waitToFormatKeys.Add(kvs[0]);
                    waitToFormatValues.Add(kvs[1]);
                }

                // Keys are not trimmed, and PadLeft right-aligns them to the longest one. For
                // "a=1; bb=2" the keys are "a" and " bb", the width is 3, and the lines read "  a
                // = 1" and " bb = 2".
                int maxkeylen = 0;
                foreach (string item in waitToFormatKeys)
                {
                    if (maxkeylen < item.Length)
                    {
                        maxkeylen = item.Length;
                    }
                }

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < waitToFormatKeys.Count; i++)
                {
                    sb.AppendFormat("{0} = {1}\r\n", waitToFormatKeys[i].PadLeft(maxkeylen, ' '), waitToFormatValues[i]);
                }

                return sb.ToString();
            }
            catch (Exception)
            {
                // Every failure gives this fixed notice instead of the exception message.
                return "格式化细节异常,建议检查下cookie格式.";
            }
        }



        /// <summary>
        /// 颜色转换
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static System.Drawing.Color ColorConvert(this System.Windows.Media.Color color)
        {
            // Alpha, red, green and blue are copied one to one in both directions, so a round trip
            // gives the same color.
            return  System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
        /// <summary>
        /// 颜色转换
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static System.Windows.Media.Color ColorConvert(System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
        /// <summary>
        /// 16进制转字节数组
        /// </summary>
        /// <param name="HexStr"></param>
        /// <returns></returns>
        public static byte[] HexStrToBytes(string HexStr)
        {
            //将字符串拆分成16进制对数组
            if (string.IsNullOrEmpty(HexStr))
                return null;
            try
            {
             

                // Only spaces separate tokens. Each token gets a "0x" prefix if it lacks one,
                // which Convert.ToByte accepts in base 16, so "0A ff 0x1" gives {0x0A, 0xFF,
                // 0x01}.
                string[] tHexList = HexStr.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                List<byte> tbytes = new List<byte>();
                foreach (var item in tHexList)
                {
                    string tValue = "";
                    if (!item.StartsWith("0x"))
                    {
                        tValue = "0x" + item;
                    }
                    else {
                        tValue = item;
                    }
                    // A value above FF such as "100" throws OverflowException, and a token that is
                    // not hex throws FormatException; both go to the catch.
                    tbytes.Add(System.Convert.ToByte(tValue, 16));
                }


                return tbytes.ToArray();
            }
            catch (Exception e)
            {

                // After NTips.Show is called with the message and 3000, null is returned, the same
                // result as empty input, so callers must check for null.
                NTips.Show(null, e.Message, 3000);
                return null;
            }

        }
        #endregion
    }
}
