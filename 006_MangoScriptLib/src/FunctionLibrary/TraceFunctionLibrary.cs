/*
 * Defines the built-in script functions. The selection functions (data, select, get, switch_fun,
 * while_fun) parse the current value into bytes, record on the node where their slice starts and
 * how long it is, and return the slice as byte text. TraceManager then gives that slice to child
 * nodes. The conversion functions turn byte text or numbers into numbers or readable text. Offset
 * and length arguments go through ToInt, so node references and END work in each of them.
 */
using System;
using System.Linq;
using MangoScriptLib.API;

namespace MangoScriptLib
{
    /// <summary>
    /// MangoScript 函数库：TraceAssemTools 按函数名反射调用这里的公开实例方法，参数为
    /// (当前值, 当前节点, 当前函数, 脚本参数……)，ReflectManager 读取其第一个特性 TraceFlag。
    /// 当前值是以空格分隔的十六进制字节文本（如 “12 34 ”），或上一个函数得到的数值、文字。
    /// </summary>
    public class TraceFunctionLibrary
    {
        /// <summary>
        /// 由 TraceAssemTools 传入（用字段而非属性，访问器才不会被当作函数列出）
        /// </summary>
        public TraceAssemTools AssemTool;
        /// <summary>
        /// Holds the byte, text and number helpers that every function here uses; it must be set
        /// before any function is called.
        /// </summary>
        public LibTools Tool;

        public TraceFunctionLibrary()
        {

        }

        #region 选取数据
        [TraceFlag(Description = "引用字段（[节点名]）或自定义数据（[dim名]）的字节，或直接给出字节文本", Input = TraceIOType.Null, Output = TraceIOType.Bytes, IsAdatpCmdLine = true,
            ParamList = new[] { "[节点名]、[dim名] 或字节文本，如 \"01 02\"" }, DefaultVale = "(\"[]\")", ExpCode = "node copy = data(\"[head]\");")]
        public string data(string value, Node node, Function fun, string express)
        {
            // If express names a node or dim, that node's or dim's bytes are taken; otherwise
            // express itself is read as byte text, e.g. "01 02". Offset and Length are left
            // untouched, which is why get() steps over data nodes.
            string bytes = Tool.IsUseNodeOrDim(express, node, fun) ? Tool.GetBytesArryValue(express, node, fun) : express;
            node.SelectData = Tool.StrToBytes(bytes);
            return Tool.BytesToString(node.SelectData);
        }

        [TraceFlag(Description = "从当前数据开头按偏移和长度选取字节，花括号内的子节点分析选取的字节", Input = TraceIOType.Bytes, Output = TraceIOType.Bytes, IsAdatpCmdLine = true,
            ParamList = new[] { "偏移：数字（可 0x/0b）、END 或 [节点名]", "长度：数字（可 0x/0b）、END 或 [节点名]" }, DefaultVale = "(0,1)",
            ExpCode = "node head = select(0,4)\n{\n    node ver = get(0,1);\n};")]
        public string select(string value, Node node, Function fun, string offset, string length)
        {
            // With start 0, the offset counts from the first byte of the current value, e.g. value
            // "AA BB CC DD " with (1,2) selects "BB CC ".
            return Select(value, node, fun, 0, offset, length);
        }

        [TraceFlag(Description = "从上一个节点的末尾起按偏移和长度选取字节（顺序读取），花括号内的子节点分析选取的字节", Input = TraceIOType.Bytes, Output = TraceIOType.Bytes, IsAdatpCmdLine = true,
            ParamList = new[] { "相对上一节点末尾的偏移：数字、END 或 [节点名]", "长度：数字、END 或 [节点名]" }, DefaultVale = "(0,1)",
            ExpCode = "node len = get(0,2)uint16();\nnode body = get(0,[len]);")]
        public string get(string value, Node node, Function fun, string offset, string length)
        {
            Node pre = node.PreNode;
            //data() 节点不占数据位置（偏移、长度为 0），顺序读取越过它
            while (pre != null && pre.FunctionList.FirstOrDefault()?.Name == "data") pre = pre.PreNode;
            // With no earlier sibling, reading starts at 0; otherwise it starts at that sibling's
            // end, e.g. a previous node at offset 0 with length 2 makes get(0,3) select bytes 2 to
            // 4.
            return Select(value, node, fun, pre == null ? 0 : pre.Offset + pre.Length, offset, length);
        }

        [TraceFlag(Description = "分支：按键值（大端字节）选 case 块，选取的分支数据交给该块分析", Input = TraceIOType.Bytes, Output = TraceIOType.Str, IsAdatpCmdLine = false,
            ParamList = new[] { "键值偏移", "键值长度（至多 4 字节）", "分支数据偏移", "分支数据长度，可为 END" }, DefaultVale = "(0,1,1,END)",
            ExpCode = "node body = switch(0,1,1,END)\n{\n    case 1 > ipv4,\n    case 2: { node b = get(0,1); },\n    def: { node raw = get(0,END); }\n};",
            Detials = "返回“键值,分支数据”，如 “1,45 00 ”。")]
        public string switch_fun(string value, Node node, Function fun, string keyOffset, string keyLength, string offset, string length)
        {
            byte[] data = Tool.StrToBytes(value);
            int start = ToInt(keyOffset, data, 0, node, fun);
            // END for the key length means the bytes left after the key offset.
            byte[] key = data.Skip(start).Take(ToInt(keyLength, data, start, node, fun)).ToArray();
            // The key bytes go through GetBuffer before BitConverter.ToUInt32, which reads four
            // bytes from index 0. The branch data is selected from the start of the value, and
            // TraceManager splits the result at the comma.
            return BitConverter.ToUInt32(Tool.GetBuffer(key), 0) + "," + Select(value, node, fun, 0, offset, length);
        }

        [TraceFlag(Description = "循环：选取的字节按花括号内子节点的格式反复分析，直到用完", Input = TraceIOType.Bytes, Output = TraceIOType.Bytes, IsAdatpCmdLine = false,
            ParamList = new[] { "偏移", "长度，可为 END" }, DefaultVale = "(0,END)",
            ExpCode = "node items = while(2,END)\n{\n    node type = get(0,1);\n    node val = get(0,1);\n};")]
        public string while_fun(string value, Node node, Function fun, string offset, string length)
        {
            // Only the selection is made here; TraceManager cuts the selected bytes by Offset and
            // Length and applies the loop body to them.
            return Select(value, node, fun, 0, offset, length);
        }

        /// <summary>
        /// 从 start 起按偏移、长度选取字节并记入节点；TraceManager 随后按 Offset/Length 切出子节点的数据
        /// </summary>
        private string Select(string value, Node node, Function fun, int start, string offset, string length)
        {
            byte[] data = Tool.StrToBytes(value);
            // start is an absolute position within value and offset is added to it; END in the
            // length is measured from node.Offset. E.g. a 10-byte value with start 4, offset 1 and
            // length END gives Offset 5 and Length 5.
            node.Offset = start + ToInt(offset, data, start, node, fun);
            node.Length = ToInt(length, data, node.Offset, node, fun);
            // Skip and Take stop at the end of the data, so a range past the end yields fewer
            // bytes, or none, while node.Length keeps the requested count.
            node.SelectData = data.Skip(node.Offset).Take(node.Length).ToArray();
            return Tool.BytesToString(node.SelectData);
        }

        /// <summary>
        /// 参数转为整数：[节点名] 换成该节点的值（未转换的字节文本按大端数值），END 换成 start 之后剩余的字节数
        /// </summary>
        private int ToInt(string express, byte[] data, int start, Node node, Function fun)
        {
            // Order matters: the node reference is resolved first, so byte text it yields, e.g.
            // "00 10 ", reaches NumText and becomes "0x0010", i.e. 16.
            return Tool.GetInt(NumText(Tool.GetEndConstant(Tool.GetExpress(express, node, fun), data, start, node)).Trim());
        }
        #endregion

        #region 数值
        [TraceFlag(Description = "字节（大端）或 0x/0b 文本转为 16 位有符号数", Input = TraceIOType.Bytes, Output = TraceIOType.Num, IsAdatpCmdLine = true, DefaultVale = "()", ExpCode = "node t = get(0,2)int16();")]
        public string int16(string value, Node node, Function fun)
        {
            // E.g. value "01 00 " becomes "0x0100" and is read as 256; a decimal result from an
            // earlier function passes through unchanged.
            return Tool.GetInt_16(NumText(value)).ToString();
        }

        [TraceFlag(Description = "字节（大端）或 0x/0b 文本转为 32 位有符号数", Input = TraceIOType.Bytes, Output = TraceIOType.Num, IsAdatpCmdLine = true, DefaultVale = "()", ExpCode = "node t = get(0,4)int32();")]
        public string int32(string value, Node node, Function fun)
        {
            return Tool.GetInt(NumText(value)).ToString();
        }

        [TraceFlag(Description = "字节（大端）或 0x/0b 文本转为 64 位有符号数", Input = TraceIOType.Bytes, Output = TraceIOType.Num, IsAdatpCmdLine = true, DefaultVale = "()", ExpCode = "node t = get(0,8)int64();")]
        public string int64(string value, Node node, Function fun)
        {
            return Tool.GetInt_64(NumText(value)).ToString();
        }

        [TraceFlag(Description = "字节（大端）或 0x/0b 文本转为 16 位无符号数", Input = TraceIOType.Bytes, Output = TraceIOType.Num, IsAdatpCmdLine = true, DefaultVale = "()", ExpCode = "node port = get(0,2)uint16();")]
        public string uint16(string value, Node node, Function fun)
        {
            return Tool.GetUint_16(NumText(value)).ToString();
        }

        [TraceFlag(Description = "字节（大端）或 0x/0b 文本转为 32 位无符号数", Input = TraceIOType.Bytes, Output = TraceIOType.Num, IsAdatpCmdLine = true, DefaultVale = "()", ExpCode = "node seq = get(0,4)uint32();")]
        public string uint32(string value, Node node, Function fun)
        {
            return Tool.GetUint(NumText(value)).ToString();
        }

        [TraceFlag(Description = "字节（大端）或 0x/0b 文本转为 64 位无符号数", Input = TraceIOType.Bytes, Output = TraceIOType.Num, IsAdatpCmdLine = true, DefaultVale = "()", ExpCode = "node t = get(0,8)uint64();")]
        public string uint64(string value, Node node, Function fun)
        {
            return Tool.GetUint_64(NumText(value)).ToString();
        }

        [TraceFlag(Description = "按 enum 定义把数值显示为文字，未定义的值原样显示", Input = TraceIOType.Num, Output = TraceIOType.Str, IsAdatpCmdLine = false,
            ParamList = new[] { "enum 名称" }, DefaultVale = "(\"\")", ExpCode = "enum proto { case 6 > \"TCP\", case 17 > \"UDP\" }\nnode p = get(0,1)display(\"proto\");")]
        public string display(string value, Node node, Function fun, string name)
        {
            Enum en;
            uint num;
            // The enum is looked up by the given name in the DisplayList of
            // node.Parent.ScriptAssem.
            if (!node.Parent.ScriptAssem.DisplayList.TryGetValue(name, out en))
            {
                AssemTool.SendLogs("未找到Display定义：" + name, TraceLogType.Error, node);
                // A missing definition is logged as an error, but the value is returned unchanged,
                // so the analysis goes on.
                return value;
            }
            // E.g. "06 " becomes 0x06, i.e. 6, and a case 6 > "TCP" gives "TCP"; a value that does
            // not parse or has no case is returned as is.
            if (Tool.TryGetUint(NumText(value), out num) && en.CaseList.ContainsKey(num))
                return en.CaseList[num];
            return value;
        }

        [TraceFlag(Description = "按模板显示数值：{@val} 十进制、{@hex} 十六进制、{@bin} 二进制，可带宽度和填充字符，如 {@bin 8'0'}", Input = TraceIOType.Num, Output = TraceIOType.Str, IsAdatpCmdLine = true,
            ParamList = new[] { "模板文本" }, DefaultVale = "(\"{@val}\")", ExpCode = "node flag = get(0,1)format(\"{@bin 8'0'}\");")]
        public string format(string value, Node node, Function fun, string template)
        {
            return FormatTools.GetFormatValueStr(NumText(value), template, Tool);
        }

        /// <summary>
        /// 数值文本：字节文本（含空格，如 “12 34 ”）拼为 “0x1234”，其余（十进制、0x、0b）原样使用
        /// </summary>
        private string NumText(string value)
        {
            // Any space marks byte text, so even the single byte "12 " becomes "0x12" (18), while
            // "255", "0x1F" and "0b101" have no space and pass through.
            return value.Contains(" ") ? "0x" + value.Replace(" ", "") : value;
        }
        #endregion

        #region 文字
        [TraceFlag(Description = "字节显示为 ASCII 文字，不可见字符显示为 .", Input = TraceIOType.Bytes, Output = TraceIOType.Str, IsAdatpCmdLine = true, DefaultVale = "()", ExpCode = "node name = get(0,8)ascii();")]
        public string ascii(string value, Node node, Function fun)
        {
            // Each text function decodes the whole current value after converting it back to
            // bytes.
            return FormatTools.ToASCIIString(Tool.StrToBytes(value));
        }

        [TraceFlag(Description = "字节显示为 GB2312 文字", Input = TraceIOType.Bytes, Output = TraceIOType.Str, IsAdatpCmdLine = true, DefaultVale = "()", ExpCode = "node name = get(0,8)gb2312();")]
        public string gb2312(string value, Node node, Function fun)
        {
            return FormatTools.ToGB2312String(Tool.StrToBytes(value));
        }

        [TraceFlag(Description = "字节显示为 Unicode（UTF-16 小端）文字", Input = TraceIOType.Bytes, Output = TraceIOType.Str, IsAdatpCmdLine = true, DefaultVale = "()", ExpCode = "node name = get(0,8)unicode();")]
        public string unicode(string value, Node node, Function fun)
        {
            return FormatTools.ToUnicodeString(Tool.StrToBytes(value));
        }

        [TraceFlag(Description = "字节显示为 UTF-8 文字", Input = TraceIOType.Bytes, Output = TraceIOType.Str, IsAdatpCmdLine = true, DefaultVale = "()", ExpCode = "node name = get(0,9)utf8();")]
        public string utf8(string value, Node node, Function fun)
        {
            return FormatTools.ToUtf8String(Tool.StrToBytes(value));
        }

        [TraceFlag(Description = "4 个字节显示为 IPv4 地址", Input = TraceIOType.Bytes, Output = TraceIOType.Str, IsAdatpCmdLine = true, DefaultVale = "()", ExpCode = "node src = get(0,4)ip();")]
        public string ip(string value, Node node, Function fun)
        {
            // Reads the address from byte 0 of the value.
            return FormatTools.getIPv4Address(Tool.StrToBytes(value), 0);
        }
        #endregion
    }
}
