/*
 * Helpers for evaluating script nodes. They resolve [name] references in expressions against the
 * nodes around the current node, or else the script's DimDataList. They also replace END with the
 * number of bytes left after an offset, parse integer text written in decimal, 0x hex or 0b
 * binary, convert between text and byte arrays, and search byte arrays for a pattern. Lookups pick
 * the node list from the parent's loop or child nodes before the block's own list, then search it
 * depth first. Failures are logged through the TraceAssemTools passed to the constructor, and most
 * methods then return an empty string, false or 0 instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
namespace MangoScriptLib
{
    /// <summary>
    /// 库工具
    /// </summary>
    public class LibTools
    {
        /// <summary>
        /// 匹配字段的正则表达式
        /// </summary>
         public string Reg_Select_field = @"\[\s*(?<field>\w+)\s*\]";
        /// <summary>
        /// The log sink is kept in AssemTool, and every error path below calls SendLogs on it. A
        /// null argument makes those paths throw NullReferenceException instead of logging.
        /// </summary>
        public LibTools(TraceAssemTools p)
        {
            this.AssemTool = p;
        }
        //脚本组合工具
        public TraceAssemTools AssemTool { get; set; }
        /// <summary>
        /// 转4个字节
        /// </summary>
        public byte[] GetBuffer(byte[] buffer)
        {
            // Pads the input on the left with zero bytes up to four, then reverses the whole list.
            // For example, {0x12, 0x34} becomes {0, 0, 0x12, 0x34} and then {0x34, 0x12, 0, 0},
            // and a null input gives four zeros. Inputs longer than four bytes get no padding and
            // are only reversed, so the result is then longer than four.
            if (buffer == null)
                buffer = new byte[0];
            List<byte> lstBuffer = new List<byte>();
            int pBuffer = 4 - buffer.Length;
            for (int i = 0; i < pBuffer; i++)
                lstBuffer.Add((byte)0);
            lstBuffer.AddRange(buffer);
            lstBuffer.Reverse();
            return lstBuffer.ToArray();
        }
        /// <summary>
        /// 是否使用【字段】表达式
        /// </summary>
        public bool IsUseNodeOrDim(string express, Node currNode, Function func)
        {
            try
            {
                // Only tests for a bracketed word such as "[ len ]"; the node and function
                // arguments play no part in the test. A null expression makes Regex throw, which
                // is logged against the node and reported as false.
                return Regex.Match(express, Reg_Select_field, RegexOptions.IgnoreCase).Success;
            }
            catch (Exception)
            {
                this.AssemTool.SendLogs("无效的表达式：" + express, TraceLogType.Error, currNode);
                return false;
            }
        }
        /// <summary>
        /// 取当前节点的Bytes数组值
        /// </summary>
        public string GetBytesArryValue(string express, Node currNode, Function func)
        {
            //匹配字段的正则表达式
            Match match = Regex.Match(express, Reg_Select_field, RegexOptions.IgnoreCase);
            //匹配成功
            if (match.Success)
            {
                // Only the first [field] in the expression is used; any later ones are ignored.
                string filedName = match.Groups["field"].Value;
                byte[] result = new byte[0];
                // Search scope is the current block's node list by default. It is replaced by the
                // parent node's loop nodes when the parent is a non-empty loop node, or else by
                // the parent's child nodes when there are any.
                List<Node> nodeList = currNode.Parent.NodeList;
                if (currNode.ParentNode != null && currNode.ParentNode.IsWhileNode && currNode.ParentNode.WhileNodes != null
                    && currNode.ParentNode.WhileNodes.Count > 0)
                {
                    nodeList = currNode.ParentNode.WhileNodes;
                }
                else if (currNode.ParentNode != null && currNode.ParentNode.SubNode != null 
                    && currNode.ParentNode.SubNode.Count > 0)
                {
                    nodeList = currNode.ParentNode.SubNode;
                }
                //取节点数据
                if (GetNodeRawDataName(filedName, nodeList, ref result))
                {
                    //返回数据,格式化数据
                    return FormatTools.getArryStringWithSpace(result);
                }
                //节点中取不到，尝试从数据字典中取可使用的字段数据
                else if (currNode.Parent.ScriptAssem.DimDataList.ContainsKey(filedName))
                {
                    // Dim values are already text, so they are returned as stored, without byte
                    // formatting.
                    return currNode.Parent.ScriptAssem.DimDataList[filedName];
                }
                //已使用节点运算，且匹配[]字段未取到，错误返回
                this.AssemTool.SendLogs("未找到：" + filedName + "的自定义数据，" + func.Code + ",或是无效的表达式：" + express, TraceLogType.Error, currNode);
                // An empty string signals failure here and at the end of the method; the error has
                // already been logged.
                return "";
            }
            //为匹配的字段数据并不是引用了节点的数据，错误
            this.AssemTool.SendLogs("无效的Node函数：" + func.Code + ",或是无效的表达式：" + express, TraceLogType.Error, currNode);
            return "";
        }
        /// <summary>
        /// 取表达式
        /// </summary>
        public string GetExpress(string express, Node currNode, Function func)
        {
            if (Regex.IsMatch(express, Reg_Select_field, RegexOptions.IgnoreCase))
            {
                // Each match is resolved in order against the original text, and a node's Value
                // (via ToString) wins over a dim entry of the same name. Replace swaps every
                // occurrence of the matched text at once, so "[n]+[n]" with n = 3 becomes "3+3" on
                // the first pass, and the second pass changes nothing.
                MatchCollection mcs = Regex.Matches(express, Reg_Select_field, RegexOptions.IgnoreCase);
                foreach (Match match in mcs)
                {
                    //字段转换内容值
                    string filed_value = "";
                    string matchStr = match.Value;
                    string fieldName = match.Groups["field"].Value;
                    // Same scope choice as in GetBytesArryValue: loop nodes, then child nodes,
                    // then the block's list.
                    List<Node> nodeList = currNode.Parent.NodeList;
                    if (currNode.ParentNode != null && currNode.ParentNode.IsWhileNode && currNode.ParentNode.WhileNodes != null
                        && currNode.ParentNode.WhileNodes.Count > 0)
                    {
                        nodeList = currNode.ParentNode.WhileNodes;
                    }
                    else if (currNode.ParentNode != null && currNode.ParentNode.SubNode != null
                        && currNode.ParentNode.SubNode.Count > 0)
                    {
                        nodeList = currNode.ParentNode.SubNode;
                    }
                    //取节点名称对应值
                    if (GetNodeValueByteName(fieldName, nodeList, ref filed_value))
                        express = express.Replace(matchStr, filed_value);
                    else if (currNode.Parent.ScriptAssem.DimDataList.ContainsKey(fieldName))
                    {
                        filed_value = currNode.Parent.ScriptAssem.DimDataList[fieldName];
                        express = express.Replace(matchStr, filed_value);
                    }
                    else
                    {
                        this.AssemTool.SendLogs("未找到：" + fieldName + "的自定义数据，" + func.Code + ",或是无效的表达式：" + express, TraceLogType.Error, currNode);
                        // One unresolved name discards all substitutions made so far and yields an
                        // empty string.
                        return "";
                    }
                }
                return express;
            }
            else
                return express;
        }
        /// <summary>
        /// 取使用END方式,将常量转换为实数
        /// </summary>
        public string GetEndConstant(string express, byte[] data, int startIndex, Node currNode)
        {
            //计算剩余数据
            int size = 0;
            //END表达式，字符串中含有END字符
            string reg_End = @"\bEND\b";
            //如果不含有END，不做计算
            if (!Regex.IsMatch(express, reg_End))
                return express;
            //字节数组剩余数量
            try
            {
                // size is the number of bytes from startIndex to the end, so ten bytes with
                // startIndex 4 give 6, and "END-2" becomes "6-2". When startIndex is at or past
                // the end, size stays 0. A null array throws here, is logged, and END is then also
                // replaced by 0.
                if (data.Length > startIndex)
                    size = data.Skip(startIndex).Count();
            }
            catch (Exception ex)
            {
                AssemTool.SendLogs("转换常量时产生异常或是无效的表达式：" + express + " 错误信息：" + ex.Message, TraceLogType.Error, currNode);
            }

            // Every whole-word, upper-case END is replaced, and the substitution is logged as
            // information with no node attached.
            string dealExpress = Regex.Replace(express, reg_End, size.ToString());
            AssemTool.SendLogs("表达式 “" + express + "” 替换为 “" + dealExpress + "”", TraceLogType.Info, null);
            return dealExpress;
        }
        /// <summary>
        /// 通过自定义字段名取对应的节点的字节数组值
        /// </summary>
        public bool GetNodeValueByteName(string fieldName, List<Node> nodes, ref string result)
        {
            // Reset first so that a false return leaves an empty string, including in recursive
            // calls.
            result = "";
            if (nodes == null)
                return false;
            // Depth-first search in list order that returns the first hit. A plain node matches
            // when its Name equals fieldName and its Value is not null; otherwise its SubNode list
            // is searched. A switch node's own name is never compared; only the node lists of its
            // switch blocks are searched, in dictionary order. WhileNodes are not searched.
            foreach (Node node in nodes)
            {
                if (!node.IsSwitchNode)
                {
                    if (node.Name == fieldName && node.Value != null)
                    {
                        result = node.Value.ToString();
                        return true;
                    }
                    else if (GetNodeValueByteName(fieldName, node.SubNode, ref result))
                    {
                        return true;
                    }
                    else
                        continue;
                }
                else if (node.IsSwitchNode)
                {
                    foreach (var item in node.SwitchBlockMap.SwitchBlocks)
                    {
                        if (GetNodeValueByteName(fieldName, item.Value.NodeList, ref result))
                        {
                            return true;
                        }
                    }

                }
            }
            return false;
        }
        /// <summary>
        /// 根据自定义字段名称，取对应的节点的原始数据
        /// </summary>
        public bool GetNodeRawDataName(string fieldName, List<Node> nodes, ref byte[] result)
        {
            // Same traversal and match rule as GetNodeValueByteName, but a hit yields SelectData,
            // the extracted bytes, instead of the computed value. A match still requires Value to
            // be non-null, and the result is whatever SelectData holds, possibly null.
            result = new byte[0];
            if (nodes == null)
                return false;
            foreach (Node node in nodes)
            {
                if (!node.IsSwitchNode)
                {
                    if (node.Name == fieldName && node.Value != null)
                    {
                        result = node.SelectData;
                        return true;
                    }
                    else if (GetNodeRawDataName(fieldName, node.SubNode, ref result))
                        return true;
                    else
                        continue;
                }
                //如果是switch节点
                else if (node.IsSwitchNode)
                {
                    foreach (var item in node.SwitchBlockMap.SwitchBlocks)
                    {
                        if (GetNodeRawDataName(fieldName, item.Value.NodeList, ref result))
                            return true;
                    }

                }
            }
            return false;
        }
        /// <summary>
        /// 转成整型，支持16进制和2进制的表示
        /// </summary>
        public int GetInt(string intStr)
        {
            int result = 0;
            try
            {
                // A "0x" prefix is passed through because Convert.ToInt32 with base 16 accepts it,
                // while "0b" must be stripped for base 2. Prefixes are case-sensitive, so "0X1F"
                // falls through to int.Parse and fails. Hex and binary text is read as two's
                // complement, so "0xFFFFFFFF" gives -1, while decimal text out of range throws.
                if (intStr.StartsWith("0x"))
                    result = Convert.ToInt32(intStr, 16);
                else if (intStr.StartsWith("0b"))
                    result = Convert.ToInt32(intStr.Remove(0, 2), 2);
                else
                    result = int.Parse(intStr);
            }
            catch (Exception ex)
            {
                // Any failure, including a null string, is logged and returns 0, so a result of 0
                // cannot show whether parsing worked.
                this.AssemTool.SendLogs("字符串“" + intStr + "”转为数值是产生错误，" + ex.Message, TraceLogType.Error);
            }
            return result;
        }
        /// <summary>
        /// 转成整型，支持16进制和2进制的表示
        /// </summary>
        public short GetInt_16(string intStr)
        {
            short result = 0;
            try
            {
                // Same rules as GetInt with a 16-bit range: "0xFFFF" gives -1, and decimal text
                // outside -32768..32767 fails to 0.
                if (intStr.StartsWith("0x"))
                    result = Convert.ToInt16(intStr, 16);
                else if (intStr.StartsWith("0b"))
                    result = Convert.ToInt16(intStr.Remove(0, 2), 2);
                else
                    result = short.Parse(intStr);
            }
            catch (Exception ex)
            {
                this.AssemTool.SendLogs("字符串“" + intStr + "”转为数值是产生错误，" + ex.Message, TraceLogType.Error);
            }
            return result;
        }
        /// <summary>
        /// 转成整型，支持16进制和2进制的表示
        /// </summary>
        public long GetInt_64(string intStr)
        {
            long result = 0;
            try
            {
                // Same rules as GetInt over the 64-bit range.
                if (intStr.StartsWith("0x"))
                    result = Convert.ToInt64(intStr, 16);
                else if (intStr.StartsWith("0b"))
                    result = Convert.ToInt64(intStr.Remove(0, 2), 2);
                else
                    result = long.Parse(intStr);
            }
            catch (Exception ex)
            {
                this.AssemTool.SendLogs("字符串“" + intStr + "”转为数值是产生错误，" + ex.Message, TraceLogType.Error);
            }
            return result;
        }
        /// <summary>
        /// 字符串返回无符号数
        /// </summary>
        public uint GetUint(string uintStr)
        {
            uint result = 0;
            try
            {
                // Unsigned form of GetInt. Hex or binary values wider than 32 bits, and negative
                // decimals such as "-1", fail, are logged and give 0.
                if (uintStr.StartsWith("0x"))
                    result = Convert.ToUInt32(uintStr, 16);
                else if (uintStr.StartsWith("0b"))
                    result = Convert.ToUInt32(uintStr.Remove(0, 2), 2);
                else
                    result = uint.Parse(uintStr);
            }
            catch (Exception ex)
            {
                this.AssemTool.SendLogs("字符串“" + uintStr + "”转为数值是产生错误，" + ex.Message, TraceLogType.Error);
            }
            return result;
        }
        /// <summary>
        /// 节点使用，取不到数据返回false
        /// </summary>
        public bool TryGetUint(string uintStr, out uint num)
        {
            uint result = 0;
            try
            {
                // Any branch reports false when the string cannot be parsed; num is then 0.
                if (uintStr.StartsWith("0x"))
                    result = Convert.ToUInt32(uintStr, 16);
                else if (uintStr.StartsWith("0b"))
                    result = Convert.ToUInt32(uintStr.Remove(0, 2), 2);
                else if (!uint.TryParse(uintStr, out result))
                {
                    // Only the hex and binary branches log their failures, through the catch
                    // below; a decimal string that TryParse rejects returns false with no log
                    // entry.
                    num = 0;
                    return false;
                }
                num = result;
                return true;
            }
            catch (Exception ex)
            {
                this.AssemTool.SendLogs("字符串“" + uintStr + "”转为数值是产生错误，" + ex.Message, TraceLogType.Error);
                num = 0;
                return false;
            }
        }
        /// <summary>
        /// 字符串返回无符号数
        /// </summary>
        public ushort GetUint_16(string uintStr)
        {
            ushort result = 0;
            try
            {
                // Same rules as GetUint within 0..65535.
                if (uintStr.StartsWith("0x"))
                    result = Convert.ToUInt16(uintStr, 16);
                else if (uintStr.StartsWith("0b"))
                    result = Convert.ToUInt16(uintStr.Remove(0, 2), 2);
                else
                    result = ushort.Parse(uintStr);
            }
            catch (Exception ex)
            {
                this.AssemTool.SendLogs("字符串“" + uintStr + "”转为数值是产生错误，" + ex.Message, TraceLogType.Error);
            }
            return result;
        }
        /// <summary>
        /// 字符串返回无符号数
        /// </summary>
        public ulong GetUint_64(string uintStr)
        {
            ulong result = 0;
            try
            {
                // Same rules as GetUint within the 64-bit unsigned range.
                if (uintStr.StartsWith("0x"))
                    result = Convert.ToUInt64(uintStr, 16);
                else if (uintStr.StartsWith("0b"))
                    result = Convert.ToUInt64(uintStr.Remove(0, 2), 2);
                else
                    result = ulong.Parse(uintStr);
            }
            catch (Exception ex)
            {
                this.AssemTool.SendLogs("字符串“" + uintStr + "”转为数值是产生错误，" + ex.Message, TraceLogType.Error);
            }
            return result;
        }
        /// <summary>
        /// 字符串转为字节
        /// </summary>
        public byte[] StrToBytes(string byteString)
        {
            try
            {
                // Unlike the number parsers, a failure here is logged and then rethrown to the
                // caller.
                return FormatTools.StrToArry(FormatTools.GetString(byteString));
            }
            catch (Exception ex)
            {
                this.AssemTool.SendLogs("“" + byteString + "”无法转换为对应的字节类型，" + ex.Message, TraceLogType.Error);
                throw ex;
            }
        }
        public string BytesToString(byte[] data)
        {
            try
            {
                // Formats through FormatTools and, like StrToBytes, logs and then rethrows any
                // exception.
                return FormatTools.getArryStringWithSpace(data);
            }
            catch (Exception ex)
            {
                this.AssemTool.SendLogs("字节提取失败。" + ex.Message, TraceLogType.Error);
                throw ex;
            }
        }
        /// <summary>
        /// 检查参数是不是有完整的args参数
        /// </summary>
        public bool ChecksArgs(object[] args, int count, out string result)
        {
            // A null array returns false with "<空>". When the count differs, it returns false with
            // each argument's text followed by a space, where null items add only the space, so
            // {1, null} with count 3 gives "1  ". An exact count returns true with an empty
            // result.
            StringBuilder sb = new StringBuilder();
            if (args == null)
            {
                result = "<空>";
                return false;
            }
            if (args.Length != count)
            {
                foreach (var item in args)
                    sb.Append(item?.ToString() + " ");
                result = sb.ToString();
                return false;
            }
            result = "";
            return true;
        }
        public int GetPostion(byte[] buff, byte[] f)
        {
            if (buff.Length < f.Length)
                return -1;
            // Scans left to right and returns the first start index where every byte of f matches,
            // so {1,2,3,2,3} with f {2,3} gives 1. An empty f matches at 0, and a null array
            // throws.
            for (int i = 0; i <= buff.Length - f.Length; i++)
            {
                bool isF = true;
                for (int j = 0; j < f.Length; j++)
                {
                    isF = buff[i + j] == f[j];
                    if (!isF)
                        break;
                }
                if (isF)
                    return i;
            }
            //如果没找到，返回-1
            return -1;
        }
        public int GetPostionFromEnd(byte[] buff, byte[] f)
        {
            if (buff.Length < f.Length)
                return -1;
            // Scans start positions from the last one downward, so the same example gives 3, and
            // an empty f matches at buff.Length.
            for (int i = buff.Length - f.Length; i >= 0; i--)
            {
                bool isF = true;
                for (int j = 0; j < f.Length; j++)
                {
                    isF = buff[i + j] == f[j];
                    if (!isF)
                        break;
                }
                if (isF)
                    return i;
            }
            //如果没找到，返回-1
            return -1;
        }
    }
}
