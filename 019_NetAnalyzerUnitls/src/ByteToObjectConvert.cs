/*
 * Turns a byte slice into display text for a data inspector. Each Pop method returns six strings:
 * the formatted raw bytes, the unused remainder, the decoded content, a type tag, the byte count
 * consumed and a description. Numeric decoding reads the shared static IsUnSingle and IsAntitone
 * flags, which SetSeq sets together, so set them before calling PopInfoNumbic. PopCodeTree
 * compiles the script named by FenlerenCode with MangoScriptLib, runs it over the bytes and
 * renders the node tree as indented text through GetNodes.
 */
using MangoScriptLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NetAnalyzer.Unitls
{
    public class ByteToObjectConvert
    {
        #region 解码器

        /// <summary>
        /// Passed to TraceManager.AssemCodeByFile in PopCodeTree, so it must be set before that
        /// method runs. Otherwise a null result or an exception message ends up in the content
        /// slot.
        /// </summary>
        public static string FenlerenCode
        {
            get;
            set;
        }
        /// <summary>
        /// PopString replaces these control characters with '.', so NUL, bell, backspace, form
        /// feed, tab and vertical tab do not disturb the displayed text. Other characters,
        /// including line breaks, pass through unchanged.
        /// </summary>
        private static char[] replaceCharArry = new char[] { '\0', '\u0007', '\b', '\f', '\t', '\v' };

        /// <summary>
        /// 无符号
        /// </summary>
        public static bool IsUnSingle
        {
            get;
            set;
        }
        /// <summary>
        /// 倒序
        /// </summary>
        public static bool IsAntitone
        {
            get;
            set;
        }
        /// <summary>
        /// 设置序列
        /// </summary>
        /// <param name="isUnSingle"></param>
        /// <param name="isAntitone"></param>
        public static void SetSeq(bool isUnSingle, bool isAntitone)
        {
            // Both flags are static and shared, so a change here affects every later numeric
            // decode.
            ByteToObjectConvert.IsUnSingle = isUnSingle;
            ByteToObjectConvert.IsAntitone = isAntitone;
        }
        #region 实现方法
        /// <summary>
        /// 解析数字
        /// </summary>
        /// <param name="data"></param>
        /// <returns>0源数据,1值,2内容,3类型,4字节码长度,5解码说明</returns>
        public static string[] PopInfoNumbic(byte[] data)
        {
            string[] StrArry = new string[6];
            try
            {
                // The width comes from the input length, rounded down to the widest type that
                // fits: 1 byte is a byte, 2–3 a short, 4–7 an int, and 0 or 8 and more a long.
                // Bytes beyond the width go to slot 1.
                switch (data.Length)
                {
                    #region 字节型
                    case 1:
                        StrArry[0] = FormatTools.RawDataFormat(data);
                        StrArry[1] = "";
                        StrArry[2] = data[0].ToString();
                        StrArry[3] = "NUM";
                        StrArry[4] = "1";
                        StrArry[5] = "byte 字节";
                        break;
                    #endregion
                    #region 短整型
                    case 2:
                    case 3:
                        GetSubstring(ref StrArry, data, 2);
                        // BitConverter reads in the machine's byte order, so reversing the first
                        // two bytes decodes big-endian data. On a little-endian machine, bytes 01
                        // 02 give 258 when reversed and 513 when not.
                        if (IsAntitone)
                        {
                            var data_Temp = data.Take(2).Reverse().ToArray();
                            StrArry[2] = IsUnSingle ? BitConverter.ToUInt16(data_Temp, 0).ToString() : BitConverter.ToInt16(data_Temp, 0).ToString();
                        }
                        else
                            StrArry[2] = IsUnSingle ? BitConverter.ToUInt16(data, 0).ToString() : BitConverter.ToInt16(data, 0).ToString();
                        StrArry[3] = "NUM";
                        StrArry[4] = "2";
                        StrArry[5] = "短整型 " + (IsUnSingle ? "ushort" : "short") + "，" + (IsAntitone ? "大端" : "小端") + "在前。";
                        break;
                    #endregion
                    #region 整型
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        GetSubstring(ref StrArry, data, 4);
                        if (IsAntitone)
                        {
                            var data_Temp = data.Take(4).Reverse().ToArray();
                            StrArry[2] = IsUnSingle ? BitConverter.ToUInt32(data_Temp, 0).ToString() : BitConverter.ToInt32(data_Temp, 0).ToString();
                        }
                        else
                            StrArry[2] = IsUnSingle ? BitConverter.ToUInt32(data, 0).ToString() : BitConverter.ToInt32(data, 0).ToString();
                        StrArry[3] = "NUM";
                        StrArry[4] = "4";
                        StrArry[5] = "整型 " + (IsUnSingle ? "uint" : "int") + "，" + (IsAntitone ? "大端" : "小端") + "在前。";
                        break;
                    #endregion
                    #region 长整型
                    // An empty array also lands here. The decode cannot complete, so the catch
                    // below records the error text in slot 5.
                    default:
                        {
                            GetSubstring(ref StrArry, data, 8);
                            if (IsAntitone)
                            {
                                var data_Temp = data.Take(8).Reverse().ToArray();
                                StrArry[2] = IsUnSingle ? BitConverter.ToUInt64(data_Temp, 0).ToString() : BitConverter.ToInt64(data_Temp, 0).ToString();
                            }
                            else
                                StrArry[2] = IsUnSingle ? BitConverter.ToUInt64(data, 0).ToString() : BitConverter.ToInt64(data, 0).ToString();
                            StrArry[3] = "NUM";
                            StrArry[4] = "8";
                            StrArry[5] = "长整型 " + (IsUnSingle ? "ulong" : "long") + "，" + (IsAntitone ? "大端" : "小端") + "在前。";
                            break;
                        }
                        #endregion
                }
            }
            catch (Exception)
            {
                StrArry[5] = "转换错误";
            }
            return StrArry;
        }
        /// <summary>
        /// 解析IP地址
        /// </summary>
        /// <param name="data"></param>
        /// <returns>0源数据,1值,2内容,3类型,4字节码长度,5解码说明</returns>
        public static string[] PopIPAddress(byte[] data)
        {
            string[] StrArry = new string[6];
            // The error text is preset and replaced only once four bytes are available. Short
            // input therefore returns just the raw bytes and this message; for example, 3 bytes
            // reports length 3.
            StrArry[5] = "转换数据错误,数据长度为：" + data.Length.ToString();
            if (data.Length < 4)
            {
                StrArry[0] = FormatTools.RawDataFormat(data);
                return StrArry;
            }
            GetSubstring(ref StrArry, data, 4);
            string ipv4Address = FormatTools.getIPv4Address(data, 0);
            StrArry[2] = ipv4Address;
            StrArry[3] = "IPv4";
            StrArry[4] = "4";
            StrArry[5] = "IP地址 IP";
            return StrArry;
        }
        /// <summary>
        /// 解析字符串
        /// </summary>
        /// <param name="data"></param>
        /// <returns>0源数据,1值,2内容,3类型,4字节码长度,5解码说明</returns>
        public static string[] PopString(byte[] data)
        {
            string[] StrArry = new string[6];

            StrArry[0] = FormatTools.RawDataFormat(data);
            StrArry[1] = string.Empty;

            // Uses the shared Config.Common.EnCode, so the same bytes can display differently when
            // that setting changes.
            string strby = Config.Common.EnCode.GetString(data);

            foreach (var item in replaceCharArry)
            {
                strby = strby.Replace(item, '.');
            }

            StrArry[2] = strby;

            StrArry[3] = "TXT";
            StrArry[4] = data.Length.ToString();
            StrArry[5] = "字符串 string";
            return StrArry;
        }
        /// <summary>
        /// 解析二进制字符串
        /// </summary>
        /// <param name="data"></param>
        /// <returns>0源数据,1值,2内容,3类型,4字节码长度,5解码说明</returns>
        public static string[] PopBinString(byte[] data)
        {
            string[] StrArry = new string[6];
            StrArry[0] = FormatTools.RawDataFormat(data);
            StrArry[1] = string.Empty;
            StringBuilder sbr = new StringBuilder();
            foreach (var item in data)
            {
                // Each byte becomes eight binary digits with leading zeros and a trailing space,
                // e.g. 5 gives "00000101 ", so the content ends with a space.
                sbr.Append(string.Format("{0} ", Convert.ToString(item, 2).PadLeft(8, '0')));
            }
            StrArry[2] = sbr.ToString();
            StrArry[3] = "BIN";
            StrArry[4] = data.Length.ToString();
            StrArry[5] = "二进制字符串 string";
            return StrArry;
        }
        /// <summary>
        /// 解析代码块
        /// </summary>
        /// <param name="data"></param>
        /// <returns>0源数据,1值,2内容,3类型,4字节码长度,5解码说明</returns>
        public static string[] PopCodeTree(byte[] data)
        {
            string[] StrArry = new string[6];

            StrArry[0] = FormatTools.RawDataFormat(data);
            StrArry[1] = "";

            TraceManager traceManager = new TraceManager();
            // The subscribed handler is empty, so parameter input requests raised during analysis
            // get no response from here.
            traceManager.ParamInputEvent += new InputEventHandler(TraceManager_ParamInputEvent);
            StringBuilder sbr = new StringBuilder();
            try
            {
                ScriptAssem scriptAssem = traceManager.AssemCodeByFile(FenlerenCode);
                if (scriptAssem == null)
                    sbr.AppendLine("解析数据为空……");
                else
                {
                    var result = traceManager.Analyse(data, scriptAssem);
                    // On success, slot 0 is replaced by a label plus the root text, so the
                    // raw-byte dump set above is lost for script results.
                    StrArry[0] = "MangoScript代码" + result.Text + "\r\n";
                    sbr.AppendLine(result.Text);
                    GetNodes(result.SubNodes, sbr, 4);
                }
            }
            catch (Exception ex)
            {
                // Failures appear as text in the content slot instead of propagating, and slots
                // 3–5 are still filled afterwards.
                sbr.Append(ex.Message);
            }
            StrArry[2] = sbr.ToString();

            StrArry[3] = "SCRIPT";
            StrArry[4] = data.Length.ToString();
            StrArry[5] = "脚本结构";
            return StrArry;
        }
        #endregion

        #region 内部调用
        private static void TraceManager_ParamInputEvent(object sender, InputEventEventArgs e)
        {
        }

        /// <summary>
        /// Works depth-first: each node is written on its own line as offset spaces, then "|_",
        /// then its text, and its children follow at offset + 4. Called with 4, a grandchild of the
        /// root is indented 8 spaces.
        /// </summary>
        private static void GetNodes(List<TraceNode> nodes, StringBuilder sbr, int offset)
        {
            foreach (var item in nodes)
            {
                sbr.AppendLine("".PadLeft(offset, ' ') + "|_" + item.Text);
                if (item.SubNodes.Count > 0)
                {
                    GetNodes(item.SubNodes, sbr, offset + 4);
                }
            }
        }

        /// <summary>
        /// 16进制前几个字面一样的
        /// </summary>
        /// <param name="StrArry"></param>
        /// <param name="data"></param>
        /// <param name="count"></param>
        private static void GetSubstring(ref string[] StrArry, byte[] data, int count)
        {
            string rdata = FormatTools.RawDataFormat(data);
            // Assumes RawDataFormat spends three characters per byte, so count * 3 splits the text
            // after the first count bytes. For 6 bytes and count 4, slot 0 gets the first 12
            // characters and slot 1 the text of the last two bytes.
            StrArry[0] = rdata.Substring(0, count * 3);
            StrArry[1] = rdata.Substring(count * 3);
        }
        #endregion
        #endregion
    }
}
