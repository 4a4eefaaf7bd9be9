/*
 * Reads a text script, links its imported files into pages and parses them into a ScriptAssem
 * model. It also runs chains of conversion functions over data. GetAssemData resets the shared
 * scriptModel, and CodeLink recursively registers the main file and every import it can find as a
 * Page. GetPageData then pulls dim, enum, block and node definitions out of each page with the
 * regex fields. BlockRelevance runs last, because switch cases name blocks that may live on any
 * page. At run time GetNodeValue and both Eval overloads pass a string through each Function in
 * order, and GetValueFromLibrary invokes the matching public method of TraceFunctionLibrary by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Reflection;

namespace MangoScriptLib
{
    /// <summary>
    /// TraceAssemTools 脚本对 二进制数据处理构建器
    /// </summary>
    public class TraceAssemTools
    {
        /// <summary>
        /// 句柄变量
        /// </summary>
        public TraceHandler TaceLog;

        /// <summary>
        /// Called with the name written after "[!]" in a function argument, and its return value
        /// replaces that argument. When no handler is set, an empty string is passed instead.
        /// </summary>
        public InputHandler inputHandler;

        /// <summary>
        /// 脚本分析构建器 构建后的对象
        /// </summary>
        private ScriptAssem scriptModel;

        /// <summary>
        /// 脚本函数库，GetValueFromLibrary 通过反射执行其中的函数。
        /// </summary>
        public TraceFunctionLibrary TraceFunctionLibrary = new TraceFunctionLibrary();

        private string Reg_MuilContent = "/\\*.*?\\*/";
        /// <summary>
        /// Matches a // comment up to the end of its line; the Multiline option makes $ match at
        /// each line end.
        /// </summary>
        private string Reg_Content = "//.*?$";
        /// <summary>
        /// All patterns are built with IgnorePatternWhitespace, so the line breaks, spaces and #
        /// notes inside this string are ignored. The op balancing groups let the code group capture
        /// nested braces inside a block body instead of stopping at the first }.
        /// </summary>
        private string Reg_block = "\r\n\\bblock\\b(\\s+|:)(?<name>\\w+)\\s*     #区块定义 名称\r\n\\{\r\n   (?<code>[^\\{\\}]*                 #code 内容捕获组\r\n      (\r\n        ((?'op'\\{)[^\\{\\}]*)+\r\n        ((?'-op'\\})[^\\{\\}]*)+\r\n      )*\r\n   )                               #end code 捕获组\r\n\\}";
        /// <summary>
        /// Matches title "text" with optional ; or ； before the end of the line. GetBlock searches
        /// for it in a block's inner code.
        /// </summary>
        private string Reg_title = "\\btitle\\b(\\s+|:)\"(?<title>[^\\n]*?)\"\\s*(;|；)*\\s*$";
        /// <summary>
        /// Captures a node name, the function text after = and an optional braced incode body. The
        /// trailing .* takes the rest of the match so that semiColonCheck can look at how the
        /// statement ends.
        /// </summary>
        private string Reg_node = "\r\n\\bnode\\b(\\s+|:)(?<name>\\w+)\\s*=\\s*(?<function>[^\\n]*\\)$?)\\s*    #定义Node 获取名称 并且获取对应的函数表\r\n(\r\n\\{\r\n   (?<incode>[^\\{\\}]*\r\n        (\r\n          ((?'op'\\{)[^\\{\\}]*)+\r\n          ((?'-op'\\})[^\\{\\}]*)+\r\n        )*\r\n   )\r\n\\}\r\n)?\\s*.*";
        /// <summary>
        /// Captures an enum name and its braced body. Nested braces are balanced the same way as in
        /// Reg_block.
        /// </summary>
        private string Reg_enum = "\\benum\\b(\\s+|:)(?<name>\\w+)\\s*\\{(?<incode>[^\\{\\}]*(((?'op'\\{)[^\\{\\}]*)+((?'-op'\\})[^\\{\\}]*)+)*)\\}";
        /// <summary>
        /// Matches an enum entry of the form case FLAG &gt; "text", where FLAG is decimal or 0x
        /// hex.
        /// </summary>
        private string Reg_enumCase = "\\bcase\\b\\s+(?<flag>\\w+)\\s*\\>\\s*\"(?<content>.+?)\"\\s*,?";
        /// <summary>
        /// Matches a switch entry of the form case FLAG &gt; blockName, which maps a value to an
        /// already defined block.
        /// </summary>
        private string Reg_caseBlock = "\\bcase\\b\\s+(?<flag>\\w+)\\s*\\>\\s*(?<block>\\w+)\\s*,?";
        /// <summary>
        /// Matches a switch entry of the form case FLAG : { code }, whose body becomes an anonymous
        /// block in GetSwitchNodes.
        /// </summary>
        private string Reg_case = "\\bcase\\b\\s+(?<flag>\\w+)\\s*:\\s*\\{(?<code>[^\\{\\}]*(((?'op'\\{)[^\\{\\}]*)+((?'-op'\\})[^\\{\\}]*)+)*)\\}\\s*,?";
        /// <summary>
        /// Matches the default branch def: { code } of a switch body.
        /// </summary>
        private string Reg_def = "\\bdef\\b:\\s*\\{(?<code>[^\\{\\}]*(((?'op'\\{)[^\\{\\}]*)+((?'-op'\\})[^\\{\\}]*)+)*)\\}\\s*,?";
        /// <summary>
        /// Splits an argument string at commas. A quoted argument, including escaped quotes, is
        /// matched whole, so commas inside quotes do not split it.
        /// </summary>
        private string Reg_function_argList = "(?<ag>(\"(\\\\\"|([^\\\\](\\\\{2}){0,}\\\\\")|\\)|[^\"])*\"|[^\"]*?))(,|$)";
        /// <summary>
        /// Matches dim name = "content" at the start of a line, ending in optional semicolons and a
        /// newline. A dim on the last line with no line break after it is not matched.
        /// </summary>
        private string Reg_Dim = "^\\bdim\\b\\s+(?<name>\\w+)\\s*=\\s*\"(?<content>(([^\\\\](\\\\{2}){0,}\\\\\")|[^\"])*)\"\\s*(;|；)*\\s*\\n";
        /// <summary>
        /// Matches set global NAME as followed by either a function call or the word default. In
        /// the default case the code group stays empty.
        /// </summary>
        private string Reg_SetDefault = "set\\s+global\\s+(?<name>\\w+)\\s+as\\s+((?<code>[^\\n]*?\\)$?)|default)\\s*(;|；)*\\s*\\n";
        /// <summary>
        /// Matches import FILE; the file text is used as a path relative to the importing script's
        /// folder.
        /// </summary>
        private string Reg_Import = "^import\\s+(?<file>.+?)\\s*(;|；)*\\s*$";
        /// <summary>
        /// Marks an argument as an input prompt: everything after [!] becomes the key handed to
        /// inputHandler.
        /// </summary>
        private string Reg_Input = "\\s*\\[!\\]\\s*(?<name>.*)";
        /// <summary>
        /// Captures a call name(args). An argument is either a quoted string or any characters
        /// other than a quote or ), so a bare ) ends the call.
        /// </summary>
        private static string Reg_function = "\r\n(?<name>\\w+)\\s*     #区块定义 名称\r\n\\(\r\n   (?<args>(   #参数信息\r\n     \"(([^\\\\](\\\\{2}){0,}\\\\\")|\\)|[^\"])*\"  \r\n     |\r\n     [^\"\\)]  \r\n   )*)\r\n\\)";

        /// <summary>
        /// Gives the function library a reference back to this tool, so library methods can reach
        /// the tool while GetValueFromLibrary runs them.
        /// </summary>
        public TraceAssemTools()
        {
            this.TraceFunctionLibrary.AssemTool = this;
            this.TraceFunctionLibrary.Tool = new LibTools(this);
        }

        /// <summary>
        /// 开启断点的情况下才有的值
        /// </summary>
        public bool IfBlock { get; set; }
        public bool IsSafe { get; set; }
        /// <summary>
        /// 消息发送
        /// </summary>
        /// <param name="msg"></param>
        public void SendLogs(string msg, TraceLogType traceType, TraceBase trace = null)
        {
            // Logging is optional: with no handler attached, messages are dropped.
            if (TaceLog != null)
            {
                TaceLog(msg, traceType, trace);
            }
        }
        /// <summary>
        /// 获取脚本汇编对象
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public ScriptAssem GetAssemData(string filePath, string code = null)
        {
            // Each call starts from an empty model. The private parsing methods read and write
            // this field, so they only make sense inside a GetAssemData call.
            scriptModel = new ScriptAssem();
            SendLogs("代码链接中……", TraceLogType.Info);
            // The supplied code text is used only for the main file; imported files are always
            // read from disk.
            CodeLink(filePath, true, code);
            SendLogs("代码汇编中……", TraceLogType.Info);
            // Every page is linked before any page is parsed, so dims, enums and blocks from all
            // pages end up in one shared model.
            foreach (var p in scriptModel.Pages)
            {
                this.GetPageData(p.Value);
            }
            SendLogs("正在管理内联块……", TraceLogType.Info);
            // This must follow parsing of all pages, because switch cases look up block names in
            // scriptModel.BlockDic, which is only complete now.
            BlockRelevance();
            SendLogs("代码汇编完成。", TraceLogType.Info);
            return scriptModel;
        }

        private void CodeLink(string filePath, bool isMainPage, string code = null)
        {
            // Pages are keyed by file name without extension. Two imports with the same name in
            // different folders therefore count as one page.
            string pageName = Path.GetFileNameWithoutExtension(filePath);
            if (scriptModel.Pages.Keys.Contains(pageName))
            {
                SendLogs("存在重复的引用：" + filePath, TraceLogType.Warning);
                // Returning here also stops circular imports: a file that is already linked is
                // never read again.
                return;
            }
            //1:从磁盘中获取与页面名称相同的文本数据（给出代码文本时直接使用）
            string assemCode = code ?? System.IO.File.ReadAllText(filePath, Encoding.UTF8);
            //新建页面 预设值
            Page page = new Page();
            page.PageName = pageName;
            page.Code = assemCode;
            page.FilePath = filePath;
            scriptModel.Pages.Add(pageName, page);
            if (isMainPage)
            {
                scriptModel.MainPage = page;
                page.IsMainPage = true;
            }
            // Comments are blanked rather than removed, so character positions in the cleaned text
            // still match the raw text stored in page.Code.
            assemCode = this.CodeClear(assemCode, Reg_MuilContent);
            assemCode = this.CodeClear(assemCode, Reg_Content);
            MatchCollection mc_Imports = this.GetContent(assemCode, Reg_Import);
            string folderName = Path.GetDirectoryName(filePath);
            foreach (Match m in mc_Imports)
            {
                // An import line without a semicolon stops linking of all later imports in this
                // page.
                if (!this.semiColonCheck(m.Value))
                {
                    SendLogs("存在异常结尾的语句 ：" + m.Value, TraceLogType.Error);
                    return;
                }
                string subFileName = m.Groups["file"].Value;
                // For example, an import of sub.txt inside scripts/main.txt resolves to
                // scripts/sub.txt.
                string subFilePath = Path.Combine(folderName, subFileName);
                if (System.IO.File.Exists(subFilePath))
                {
                    SendLogs("链接脚本：" + subFileName, TraceLogType.Info);
                }
                else
                {
                    SendLogs("未找到相关的脚本文件：" + subFileName, TraceLogType.Warning);
                    continue;
                }
                // Recursion is depth first: an imported file's own imports are linked before the
                // next import of the current file.
                CodeLink(subFilePath, false);
            }
        }
        /// <summary>
        /// 获取一个页面的分析数据
        /// 包括 dim 定义、enum 定义、block 以及主页面的默认数据设置
        /// </summary>
        /// <param name="p"></param>
        public void GetPageData(Page p)
        {
            // Comments are stripped again here because p.Code keeps the raw text, and index-based
            // positions still line up.
            string assemCode = p.Code;
            try
            {
                assemCode = this.CodeClear(assemCode, Reg_MuilContent);
                assemCode = this.CodeClear(assemCode, Reg_Content);
                this.SendLogs("提取自定义数据", TraceLogType.Info);
                // Dim names are global across pages. The first duplicate aborts the rest of this
                // page, while entries added before it stay in the model.
                Dictionary<string, string> dicCache = this.GetDimList(assemCode, p.PageName);
                foreach (var kv in dicCache)
                {
                    if (!scriptModel.DimDataList.Keys.Contains(kv.Key))
                    {
                        scriptModel.DimDataList.Add(kv.Key, kv.Value);
                    }
                    else
                    {
                        SendLogs("存在相同dim定义：" + kv.Key, TraceLogType.Error);
                        return;
                    }
                }
                SerDictionary<string, Enum> enumDics = new SerDictionary<string, Enum>();
                this.SendLogs("提取Display", TraceLogType.Info);
                // The dictionary created on the line above is replaced by the result of GetEnum.
                enumDics = this.GetEnum(assemCode, p.PageName);
                foreach (var kv in enumDics)
                {
                    if (!scriptModel.DisplayList.Keys.Contains(kv.Key))
                    {
                        scriptModel.DisplayList.Add(kv.Key, kv.Value);
                    }
                    else
                    {
                        SendLogs("存在相同Enum定义：" + kv.Key, TraceLogType.Error);
                        return;
                    }
                }
                SerDictionary<string, Block> dicBlock = new SerDictionary<string, Block>();
                MatchCollection mcs = this.GetContent(assemCode, Reg_block);
                this.SendLogs("获取分析块：" + mcs.Count, TraceLogType.Info);
                foreach (Match m in mcs)
                {
                    Block block = this.GetBlock(p, scriptModel, m.Groups["name"].Value, m.Value, m.Groups["code"].Value, m, p.PageName);
                    // A second block with the same name in one page makes this Add throw. The
                    // catch at the end logs the message and skips the rest of the page.
                    dicBlock.Add(block.Name, block);
                }
                foreach (var kv in dicBlock)
                {
                    if (!scriptModel.BlockDic.Keys.Contains(kv.Key))
                    {
                        scriptModel.BlockDic.Add(kv.Key, kv.Value);
                    }
                    else
                    {
                        SendLogs("存在相同Block定义：" + kv.Key, TraceLogType.Error);
                        return;
                    }
                }
                // The page's own tables are set only after every block name proved unique across
                // pages; an earlier return leaves them unset.
                p.BlockDic = dicBlock;
                p.DisplayList = enumDics;

                //Main Flow
                if (p.IsMainPage)
                {
                    // Only the main page has to define a block named main, and the lookup uses
                    // that exact key.
                    if (dicBlock.ContainsKey("main"))
                    {
                        p.MainBlock = dicBlock["main"];
                    }
                    else
                    {
                        SendLogs("未找到可以执行的Main Block，请先定义Main block", TraceLogType.Error);
                        return;
                    }
                    // Only the first set global statement is read; any later ones are ignored.
                    MatchCollection defaultDataSetting = this.GetContent(assemCode, Reg_SetDefault);
                    if (defaultDataSetting.Count > 0)
                    {
                        if (defaultDataSetting[0].Success)
                        {
                            if (!this.semiColonCheck(defaultDataSetting[0].Value))
                            {
                                SendLogs("存在异常结尾的语句 ：" + defaultDataSetting[0].Value, TraceLogType.Error);
                                return;
                            }
                            //检索默认数据
                            this.scriptModel.DefaultDataName = defaultDataSetting[0].Groups["name"].Value;
                            this.scriptModel.DefaulteCode = defaultDataSetting[0].Groups["code"].Value;

                            SendLogs("配置自定义数据：" + this.scriptModel.DefaultDataName + " 转换代码：" + scriptModel.DefaulteCode, TraceLogType.Info);
                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                // Any parse exception in a page ends that page's processing with a logged message,
                // and GetAssemData goes on with the next page.
                this.SendLogs(ex.Message, TraceLogType.Error);
            }
        }
        /// <summary>
        /// 关联块
        /// </summary>
        private void BlockRelevance()
        {
            SendLogs("执行块关联。", TraceLogType.Info);
            // Walks the top-level nodes of every block from every page; the recursive helper
            // reaches the nested nodes.
            foreach (var kv in scriptModel.BlockDic)
            {
                foreach (var no in kv.Value.NodeList)
                {
                    this.BlockRelevance_node(no, kv);
                }
            }
        }
        /// <summary>
        /// 关联块-节点
        /// </summary>
        /// <param name="n"></param>
        /// <param name="b"></param>
        private void BlockRelevance_node(Node n, KeyValuePair<string, Block> b)
        {
            // Descends depth first into select/get children and while bodies. Switch nodes have no
            // parsed children, since their body is handled as cases.
            if (n.SubNode != null && n.SubNode.Count > 0)
            {
                foreach (var s in n.SubNode)
                {
                    BlockRelevance_node(s, b);
                }
            }
            if (n.IsWhileNode)
            {
                if (n.WhileNodes != null && n.WhileNodes.Count > 0)
                {
                    foreach (var s in n.WhileNodes)
                    {
                        BlockRelevance_node(s, b);
                    }
                }
            }
            if (n.IsSwitchNode)
            {
                // The offset is the block's absolute inner start plus the node's body index. For
                // example, 100 + 40 = 140, and case block positions are shifted by 140 so they
                // point into the page text.
                n.SwitchBlockMap = GetSwitchNodes(n.InnerCode, b.Value, n, b.Value.InnerScriptIndex + n.InnerScriptIndex);
            }
        }
        /// <summary>
        /// 获取正则表达的内容
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="reg"></param>
        /// <param name="SingleLine"></param>
        /// <returns></returns>
        private MatchCollection GetContent(string cmd, string reg, bool SingleLine = true)
        {
            Regex regex = null;
            // With SingleLine, . also matches line breaks. Both variants keep IgnoreCase,
            // Multiline (^ and $ at each line) and IgnorePatternWhitespace.
            if (SingleLine)
            {
                regex = new Regex(reg, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
            }
            else
            {
                regex = new Regex(reg, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
            }
            MatchCollection mc = regex.Matches(cmd);

            return mc;
        }
        /// <summary>
        /// 清理代码正则表达式选中的区域
        /// </summary>
        /// <param name="code"></param>
        /// <param name="regcontent"></param>
        /// <returns></returns>
        private string CodeClear(string code, string regcontent)
        {
            Regex reg = new Regex(regcontent, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
            MatchCollection mc = reg.Matches(code);
            foreach (Match m in mc)
            {
                code = code.Replace(m.Value, "".PadLeft(m.Length,' '));
            }
            return code;
        }
        /// <summary>
        /// 获取常量
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> GetDimList(string Code, string pageName)
        {
            Dictionary<string, string> dimlist = new Dictionary<string, string>();
            MatchCollection mc = this.GetContent(Code, Reg_Dim);
            foreach (Match m in mc)
            {
                if (semiColonCheck(m.Value))
                {
                    // Line breaks are removed from the value. A name repeated within one page
                    // makes Add throw, and GetPageData catches that.
                    dimlist.Add(m.Groups["name"].Value, m.Groups["content"].Value.Replace("\r", "").Replace("\n", ""));
                }
                else
                {
                    SendLogs("存在异常结尾的语句 ：" + m.Value, TraceLogType.Error);
                }
            }
            return dimlist;
        }
        /// <summary>
        /// 获取脚本块对象 注意这里和普通过程的block有差别就是解析转换代码和块的位置需要增加从父节点传递过来的偏移量。
        /// </summary>
        /// <param name="assem"></param>
        /// <returns></returns>
        private Block GetBlock(Page p, ScriptAssem assem, string name, string blockCode, string innerCode, Match m, string pageName, int switchIndex = 0)
        {
            Block block = new Block();
            block.PageName = pageName;
            block.Name = name;
            block.Code = blockCode;
            block.InnerCode = innerCode;
            // switchIndex turns positions that are relative to a switch body into page positions.
            // For page-level blocks it is 0 and m.Index is already relative to the page.
            block.ScriptIndex = m.Index + switchIndex;
            block.ScriptLength = m.Length;
            // Reg_block, Reg_case and Reg_def all name their body group code, so the same lookup
            // works for each kind of block.
            block.InnerScriptIndex = m.Groups["code"].Index + switchIndex;
            block.ScriptAssem = assem;
            block.Page = p;
            // The first title found anywhere in the inner code is used, including one written
            // inside a nested node body.
            MatchCollection titleMatch = this.GetContent(innerCode, Reg_title);
            if (titleMatch.Count > 0)
            {
                if (semiColonCheck(titleMatch[0].Value))
                {
                    block.Title = titleMatch[0].Groups["title"].Value;
                }
                else
                {
                    // When the title line lacks a semicolon, Title is left unset and does not fall
                    // back to the name.
                    SendLogs("存在异常结尾的语句 ：" + titleMatch[0].Value, TraceLogType.Error);
                }
            }
            else
            {
                block.Title = name;
            }
            SendLogs("提取Nodes：" + block.Name, TraceLogType.Info);

            // Node positions are computed from the block's absolute inner start.
            block.NodeList = this.GetNodes(block.InnerCode, block, block.InnerScriptIndex, pageName);
            return block;
        }
        private SerDictionary<string, Enum> GetEnum(string Code, string pageName)
        {
            SerDictionary<string, Enum> enumDics = new SerDictionary<string, Enum>();
            MatchCollection mc_enums = this.GetContent(Code, Reg_enum);
            foreach (Match m in mc_enums)
            {
                Enum enumEntity = new Enum();
                enumEntity.PageName = pageName;
                enumEntity.Name = m.Groups["name"].Value;
                enumEntity.Code = m.Value;
                enumEntity.InnerCode = m.Groups["incode"].Value;

                enumEntity.ScriptIndex = m.Index;
                enumEntity.ScriptLength = m.Length;
                MatchCollection mc_cases = this.GetContent(enumEntity.InnerCode, Reg_enumCase);
                SerDictionary<UInt32, string> models = new SerDictionary<UInt32, string>();
                foreach (Match tm in mc_cases)
                {
                    string flag = tm.Groups["flag"].Value;
                    string content = tm.Groups["content"].Value;
                    uint uintflag = 0;
                    // A flag such as 0x1F becomes 31, and other flags are parsed as decimal. A
                    // flag that fails to parse throws, and GetPageData catches it.
                    if (flag.StartsWith("0x"))
                    {
                        uintflag = Convert.ToUInt32(flag, 16);
                    }
                    else
                    {
                        uintflag = UInt32.Parse(flag);
                    }
                    models.Add(uintflag, content);
                }
                enumEntity.CaseList = models;
                enumDics.Add(enumEntity.Name, enumEntity);
            }
            return enumDics;
        }
        /// <summary>
        /// 获取节点和节点指令列表
        /// </summary>
        /// <param name="nodeCode"></param>
        /// <returns></returns>
        private List<Node> GetNodes(string nodeCode, Block currBlock, int innerStartIndex,string pageName, Node hostNode = null)
        {
            List<Node> nodeModels = new List<Node>();
            // Built without Singleline, so the header and trailing .* of a node stay on one line.
            // The brace body can still span lines, because [^{}] includes line breaks.
            MatchCollection mc_nodes = this.GetContent(nodeCode, Reg_node, false);
            Node preNode = null;
            foreach (Match m in mc_nodes)
            {
                Node node = new Node();
                node.ParentNode = hostNode;
                node.PageName = pageName;
                node.Code = m.Value;
                node.Name = m.Groups["name"].Value;
                node.InnerCode = m.Groups["incode"].Value;
                node.ScriptIndex = m.Index + innerStartIndex;
                node.ScriptLength = m.Length;
                // This index is relative to nodeCode, not to the page; callers add innerStartIndex
                // when they recurse.
                node.InnerScriptIndex = m.Groups["incode"].Index;
                node.Parent = currBlock;
                // The PreNode link is set before the semicolon check, so a rejected node is still
                // referenced as the predecessor.
                node.PreNode = preNode;
                preNode = node;
                if (!this.semiColonCheck(m.Value))
                {
                    SendLogs("存在异常结尾的语句 ：" + m.Value, TraceLogType.Error, node);
                    // A node without a semicolon ends parsing of this level. The nodes before it
                    // are returned and the bad node is not added.
                    return nodeModels;
                }
                string functionCodes = m.Groups["function"].Value;
                node.FunctionCode = functionCodes;
                List<Function> functions = new List<Function>();
                MatchCollection mc_fun = this.GetContent(functionCodes, Reg_function);
                foreach (Match mf in mc_fun)
                {
                    Function fun = new Function();
                    fun.PageName = pageName;
                    fun.ArgsStr = mf.Groups["args"].Value;
                    fun.ArgList = GetArglist(fun.ArgsStr);
                    fun.Name = mf.Groups["name"].Value;
                    fun.Code = mf.Value;
                    functions.Add(fun);
                }
                node.FunctionList = functions;
                if (functions.Count>0)
                {
                    // The first function decides the node kind, ignoring case and surrounding
                    // spaces. Names starting with select or get get child nodes, switch nodes are
                    // resolved later by BlockRelevance, and while nodes get a loop body.
                    if (functions[0].Name.ToLower().Trim().StartsWith("select") || functions[0].Name.ToLower().Trim().StartsWith("get"))
                    {
                        // Children are positioned from innerStartIndex plus the body's index. For
                        // example, 100 + 30 gives 130 as their base.
                        node.SubNode = GetNodes(node.InnerCode, currBlock, innerStartIndex + node.InnerScriptIndex, pageName, node);
                    }
                    else if (functions[0].Name.ToLower().Trim().StartsWith("switch"))
                    {
                        node.IsSwitchNode = true;
                    }
                    else if (functions[0].Name.ToLower().Trim().StartsWith("while"))
                    {
                        node.IsWhileNode = true;
                        node.WhileNodes = this.GetNodes(node.InnerCode, currBlock, innerStartIndex + node.InnerScriptIndex, pageName, node);
                    }
                }
                else
                {
                    this.SendLogs("无效的节点", TraceLogType.Error, node);
                }
                this.SetNodePostionInfo(node);
                nodeModels.Add(node);
            }
            return nodeModels;
        }
        /// <summary>
        /// 设置节点的偏移信息 以及当前数据的长度
        /// </summary>
        /// <param name="node"></param>
        private void SetNodePostionInfo(Node node)
        {
            // -1 marks an offset or length that the arguments do not give.
            int offset = -1;
            int length = -1;
            if (node.FunctionList == null || node.FunctionList.Count==0)
            {
                node.Offset = offset;
                node.Length = length;
                return;
            }
            Function fun = node.FunctionList[0];
            // A data node gets offset 0 and length 0.
            if (fun.Name.ToLower() == "data")
            {
                node.Offset = 0;
                node.Length = 0;
                return;
            }
            if (fun.Name.ToLower() == "switch")
            {
                // A switch call is expected to have at least four arguments, where the third is
                // the offset and the fourth the length. With fewer, indexing throws, and the
                // exception reaches GetPageData's catch.
                if (!int.TryParse(fun.ArgList[2], out offset))
                {
                    offset = -1;
                }
                if (!int.TryParse(fun.ArgList[3], out length))
                {
                    length = -1;
                }
            }

            // Any call with exactly two arguments is read as offset and length. For example,
            // ["4","2"] gives 4 and 2, and ["4","x"] gives 4 and -1.
            if (fun.ArgList.Count == 2)
            {
                if (!int.TryParse(fun.ArgList[0], out offset))
                {
                    offset = -1;
                }
                if (!int.TryParse(fun.ArgList[1], out length))
                {
                    length = -1;
                }
            }
            node.Offset = offset;
            node.Length = length;
        }

        /// <summary>
        /// 获取switch节点的分支块映射
        /// </summary>
        /// <param name="codes"></param>
        /// <param name="currBlock"></param>
        /// <param name="currNode"></param>
        /// <param name="offsetIndex"></param>
        /// <returns></returns>
        private SwitchBlockMap GetSwitchNodes(string codes, Block currBlock, Node currNode, int offsetIndex)
        {
            SwitchBlockMap switchMap = new SwitchBlockMap();
            SerDictionary<UInt32, Block> blockDic = new SerDictionary<UInt32, Block>();
            // Named cases are looked up in the global block table. An unknown block name throws,
            // which is logged and skips the remaining named cases.
            MatchCollection caseBlocks = this.GetContent(codes, Reg_caseBlock);
            try
            {
                foreach (Match c in caseBlocks)
                {
                    uint uintflag = 0;
                    string flag = c.Groups["flag"].Value;
                    if (flag.StartsWith("0x"))
                    {
                        uintflag = Convert.ToUInt32(flag, 16);
                    }
                    else
                    {
                        uintflag = UInt32.Parse(flag);
                    }
                    blockDic.Add(uintflag, this.scriptModel.BlockDic[c.Groups["block"].Value]);
                }
            }
            catch (Exception ex)
            {
                this.SendLogs("设置内联块产生错误，" + ex.Message, TraceLogType.Error, currBlock);
            }
            MatchCollection caseCodes = this.GetContent(codes, Reg_case);
            try
            {
                foreach (Match c in caseCodes)
                {
                    // An inline case block is named var_switch_ followed by its flag text, for
                    // example var_switch_0x01.
                    string flag = "var_switch_" + c.Groups["flag"].Value;
                    string caseCode = c.Groups["code"].Value;
                    // The stored block code is assembled here in node form; it is not a slice of
                    // the script.
                    string caseAllCode = "node:" + flag + " {" + caseCode + "}";
                    // offsetIndex is added to the case match's index, so the anonymous block's
                    // positions refer to the page text.
                    Block caseblock = this.GetBlock(currBlock.Page, currBlock.ScriptAssem, flag, caseAllCode, caseCode, c, currBlock.PageName, offsetIndex);
                    uint uintflag = 0;
                    string uflag = c.Groups["flag"].Value;
                    if (uflag.StartsWith("0x"))
                    {
                        uintflag = Convert.ToUInt32(uflag, 16);
                    }
                    else
                    {
                        uintflag = UInt32.Parse(uflag);
                    }
                    blockDic.Add(uintflag, caseblock);
                }
            }
            catch (Exception ex)
            {
                this.SendLogs("内建匿名block，产生错误：" + ex.Message, TraceLogType.Error, currNode);
            }
            MatchCollection defcode = this.GetContent(codes, Reg_def);
            try
            {
                foreach (Match d in defcode)
                {
                    string flag = "var_switch_def_";
                    string caseCode = d.Groups["code"].Value;
                    string caseAllCode = "node:" + flag + " {" + caseCode + "}";
                    Block caseblock = this.GetBlock(currBlock.Page, currBlock.ScriptAssem, flag, caseAllCode, caseCode, d, currBlock.PageName, offsetIndex);
                    // If several def branches appear, the last one parsed becomes the default.
                    switchMap.DefBlock = caseblock;
                }
            }
            catch (Exception ex)
            {
                this.SendLogs("内建匿名block，产生错误：" + ex.Message, TraceLogType.Error, currNode);
            }
            // Cases are sorted by value in ascending order, whatever order the script listed them
            // in.
            blockDic = ConvertTools.ToSerDictionary(blockDic.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value));
            switchMap.SwitchBlocks = blockDic;
            return switchMap;
        }

        /// <summary>
        /// 获取参数列表
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private List<string> GetArglist(string content)
        {
            // For example, "a,b", 3 yields ["a,b", "3"]. Values are trimmed and one pair of outer
            // quotes is removed, while escapes inside stay as written.
            List<string> strs = new List<string>();
            MatchCollection mcs = this.GetContent(content, Reg_function_argList);
            foreach (Match m in mcs)
            {
                // The argument pattern can match an empty string at the end of the text; such
                // matches are skipped.
                if (m.Value != "")
                {
                    string at = m.Groups["ag"].Value.Trim();
                    if (at.StartsWith("\"")&&at.EndsWith("\""))
                    {
                        at = at.Remove(0,1);
                        at = at.Remove(at.Length-1,1);
                    }
                    strs.Add(at);
                }
            }
            return strs;
        }
        /// <summary>
        /// 函数结尾
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private bool semiColonCheck(string content)
        {
            // Trailing line breaks, spaces and tabs are ignored. Only an ASCII ; passes, even
            // where the patterns also accept ；.
            content = content.TrimEnd('\r', '\n', ' ', '\t');
            return content.EndsWith(";");
        }

        /// <param name="data"></param>
        /// <param name="cvtArry"></param>
        /// <returns></returns>
        public string GetNodeValue(byte[] data, List<Function> cvtArry, Node currNode)
        {
            // Empty or null data only triggers a warning; conversion still runs.
            if (data == null || data.Length == 0)
            {
                SendLogs("待测数据为空", TraceLogType.Warning, currNode);
            }
            // The byte data is turned into the first string value, which the function chain then
            // transforms step by step.
            string value = FormatTools.getArryStringWithSpace(data);
            foreach (var fun in cvtArry)
            {
                value = this.GetValueFromLibrary(fun, value, currNode);
                fun.Value = value;
                // When IfBlock is false, the method returns null right after the first function
                // has run; that function's Value is set, but the node's Value is not.
                if (!IfBlock)
                {
                    return null;
                }
                // The node keeps the value of the latest step, so after the loop it holds the
                // chain's result.
                currNode.Value = value;
            }
            if (string.IsNullOrEmpty(value))
            {
                SendLogs("当前要显示的数据为空", TraceLogType.Warning, currNode);
            }
            return value;
        }


        /// <summary>
        /// 根据函数进行转换
        /// </summary>
        /// <param name="fuction"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private string GetValueFromLibrary(Function fuction, string value, Node currNode)
        {
            // A null value from an earlier step makes this step log an error and return null, so
            // every remaining step in the chain also yields null.
            if (value == null)
            {
                SendLogs("当前要显示的数据为空,函数名称：" + fuction.Code, TraceLogType.Error, currNode);
                return null;
            }
            //进行行为重定向
            //对switch while 进行重定向
            string methodName = "";
            // switch and while are C# keywords and cannot be method names, so they map to
            // switch_fun and while_fun.
            switch (fuction.Name)
            {
                case "switch":
                    methodName = "switch_fun";
                    break;
                case "while":
                    methodName = "while_fun";
                    break;
                default:
                    methodName = fuction.Name;
                    break;
            }
            // The target method must take a string, the Node and the Function, then one string per
            // script argument. For example, f(1,2) looks for f(string, Node, Function, string,
            // string).
            List<object> args = new List<object>();
            args.Add(value);
            args.Add(currNode);
            args.Add(fuction);

            if (fuction.ArgList.Count > 0)
            {
                foreach (var a in fuction.ArgList)
                {
                    //input:[!]:输入内容
                    Match m = Regex.Match(a, this.Reg_Input);
                    // An argument like [!]Count is replaced by what inputHandler returns for the
                    // key Count.
                    if (m.Success)
                    {
                        string key = m.Groups["name"].Value;
                        string ivalue = "";
                        if (this.inputHandler != null)
                        {
                            ivalue = inputHandler(key);
                        }
                        args.Add(ivalue);
                    }
                    else
                    {
                        args.Add(a);
                    }
                }
            }
            List<Type> types = new List<Type>();
            foreach (var arg in args)
            {
                types.Add(arg.GetType());
            }
            //寻找函数声明
            MethodInfo mi = typeof(TraceFunctionLibrary).GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, types.ToArray(), null);
            if (mi == null)
            {
                //未找到方法执行
                SendLogs("未找到" + fuction.Code + "函数的定义。", TraceLogType.Error, currNode);
                return null;
            }
            else
            {
                try
                {
                    //执行方法
                    object r = mi.Invoke(TraceFunctionLibrary, args.ToArray());
                    // A null return becomes an empty string, so the chain continues. An exception
                    // instead yields null, which stops the later steps.
                    value = r == null ? "" : r.ToString();
                }
                catch (Exception ex)
                {
                    SendLogs("执行函数 " + fuction.Code + " 时产生错误，" + ex.Message, TraceLogType.Error, currNode);
                    value = null;
                }
            }
            return value;
        }

        /// <summary>
        /// 实现Excel公式类似的功能。便于调试脚本
        /// </summary>
        /// <param name="data"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public EvalResultModel Eval(byte[] data, string code)
        {
            // Parses every call in the formula text and runs them left to right, each on the
            // previous result.
            List<Function> functions = new List<Function>();
            MatchCollection mc_fun = this.GetContent(code, Reg_function);
            foreach (Match mf in mc_fun)
            {
                Function fun = new Function();
                fun.ArgsStr = mf.Groups["args"].Value;
                fun.ArgList = GetArglist(fun.ArgsStr);
                fun.Name = mf.Groups["name"].Value;
                fun.Code = mf.Value;
                functions.Add(fun);
            }
            if (functions.Count == 0)
                return null;
            EvalResultModel result = new EvalResultModel();
            result.Code = code;
            string value = FormatTools.getArryStringWithSpace(data);
            foreach (var fun in functions)
            {
                // Each step runs against a new empty Node. Unlike GetNodeValue, IfBlock is ignored
                // and every step is recorded, even after a null.
                Node node = new Node();
                value = this.GetValueFromLibrary(fun, value, node);
                fun.Value = value;
                result.RecoderList.Add(new EvalResultItemModel() { Code = fun.Code, Name = fun.Name, Value = fun.Value });
            }
            if (result.RecoderList.Count > 0)
                result.FinalValue = result.RecoderList[result.RecoderList.Count - 1].Value;

            return result;
        }
        /// <summary>
        /// 实现Excel公式类似的功能。便于调试脚本
        /// </summary>
        /// <param name="data"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public EvalResultModel Eval(string data, string code)
        {
            List<Function> functions = new List<Function>();
            MatchCollection mc_fun = this.GetContent(code, Reg_function);
            foreach (Match mf in mc_fun)
            {
                Function fun = new Function();
                fun.ArgsStr = mf.Groups["args"].Value;
                fun.ArgList = GetArglist(fun.ArgsStr);
                fun.Name = mf.Groups["name"].Value;
                fun.Code = mf.Value;
                functions.Add(fun);
            }
            if (functions.Count == 0)
                return null;
            EvalResultModel result = new EvalResultModel();
            result.Code = code;
            // This overload uses the given text directly as the first value, without the byte
            // formatting step.
            string value = data;
            foreach (var fun in functions)
            {
                Node node = new Node();
                value = this.GetValueFromLibrary(fun, value, node);
                fun.Value = value;
                result.RecoderList.Add(new EvalResultItemModel() { Code = fun.Code, Name = fun.Name, Value = fun.Value });
            }
            if (result.RecoderList.Count > 0)
                result.FinalValue = result.RecoderList[result.RecoderList.Count - 1].Value;

            return result;
        }
    }

}
