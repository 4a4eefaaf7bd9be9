/*
 * Runs an analysis by walking a parsed script over a byte array and turning the result into a tree
 * of TraceNode entries. TraceManager owns a TraceAssemTools instance, routes its log and input
 * callbacks to its own events, and forwards Eval and script parsing to it. Analyse may first swap
 * in the script's default data, then resets the shared IfBlock flag and calls GetTreeNodes for
 * each top-level node; switch and while nodes expand into GetSwitchNodes and GetWhileNodes. Every
 * recursive call passes the slice its parent selected plus that slice's absolute offset, so
 * TraceNode offsets point into the analysed data. Analyse checks IfBlock after each top-level node
 * and returns null once it is false.
 */
using MangoScriptLib.API;
using MangoScriptLib.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MangoScriptLib
{
    public class TraceManager
    {

        /// <summary>
        /// Shared by every call; the IfBlock and IsSafe properties below read and write its flags
        /// directly.
        /// </summary>
        TraceAssemTools  AssenTools;
        public bool IfBlock
        {
            get
            {
                return AssenTools.IfBlock;
            }
            set
            {
                AssenTools.IfBlock = value;
            }
        }

        public bool IsSafe
        {
            get
            {
                return AssenTools.IsSafe;
            }
            set
            {
                AssenTools.IsSafe = value;
            }
        }


        public TraceManager()
        {


            AssenTools = new TraceAssemTools();
            // Hooks the TraceAssemTools log and input callbacks to this class, which raises them
            // as events.
            AssenTools.TaceLog = new TraceHandler(TraceLog);
            AssenTools.inputHandler = new InputHandler(GetParamInput);
            IsSafe = true;
            
        }


        public event TraceLogEventhandler EventTraceLog;

        public event SetDefaultDataHandler SetDefaultDataEvent;

        public event InputEventHandler ParamInputEvent;

        /// <summary>
        /// 进行代码测试，修改byte[] 执行MangoScript代码得到结果字符串
        /// </summary>
        public EvalResultModel  Eval(byte[] data, string code)
        {
               return AssenTools.Eval(data, code); 
        }

        public EvalResultModel Eval(string data, string code)
        {
            return AssenTools.Eval(data, code);
        }
        /// <summary>
        /// 把一段代码文本，解析为ScriptAssem的类
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public ScriptAssem AssemCodeByFile(string filePath)
        {
            return AssenTools.GetAssemData(filePath);
        }

        /// <summary>
        /// 把一段代码文本，解析为ScriptAssem的类（页面名为 main，import 相对当前目录）
        /// </summary>
        public ScriptAssem AssemCode(string code)
        {
            return AssenTools.GetAssemData("main", code);
        }

        /// <summary>
        /// 把字节对象和已经装载好代码的ScriptAssem对象进行协作 产生分析结果
        /// </summary>
        public TraceNode Analyse(byte[] data, ScriptAssem ass)
        {
            // When the script names default data that exists in DimDataList, that data replaces
            // the data argument. The dim text is converted directly or, if DefaulteCode has
            // content, it is first run through Eval with that code and its FinalValue is
            // converted.
            if (ass != null && !string.IsNullOrEmpty(ass.DefaultDataName)&& ass.DimDataList.ContainsKey(ass.DefaultDataName))
            {
                try
                {
                    if(string.IsNullOrEmpty(ass.DefaulteCode.Trim()))
                    data = FormatTools.StrToArry(ass.DimDataList[ass.DefaultDataName]);
                    else
                        data= FormatTools.StrToArry( this.Eval(ass.DimDataList[ass.DefaultDataName],ass.DefaulteCode).FinalValue);

                }
                catch (Exception)
                {
                    // Any conversion failure abandons the analysis with a null result.
                    TraceLog("转换定义“"+ass.DefaultDataName +"” 数据“" +ass.DimDataList[ass.DefaultDataName]+ "”时候产生错误。",TraceLogType.Error);
                    return null;
                }
                // Lets listeners know which bytes are actually analysed.
                if (this.SetDefaultDataEvent != null)
                {
                    this.SetDefaultDataEvent(this, new SetDefaultData
                    {
                        DefaultData = data
                    });
                }
                
            }
            // Reset before the walk, so a false left by an earlier run does not end this one at
            // the first node.
            IfBlock = true;

            TraceNode root = new TraceNode();
            if (ass == null)
            {
                TraceLog("汇总数据集产生异常。", TraceLogType.Error);
                return null;
            }

            if (ass.MainPage == null)
            {
                TraceLog("汇总数据集主页面为空产生异常。", TraceLogType.Error,ass);
                return null;
            }

            if (ass.MainPage.MainBlock == null)
            {
                TraceLog("汇总数据集MianBlock产生异常。", TraceLogType.Error,ass.MainPage);
                return null;
            }

            root.Text = ass.MainPage.MainBlock.Title;
            root.Tag = ass.MainPage.MainBlock;

            if (ass == null)
            {
                TraceLog("代码汇集对象为空。", TraceLogType.Error, ass.MainPage.MainBlock);
                return null;
            }

            //无可用待测试数据
            if (data == null)
            {
                // Missing data becomes an empty array with a warning, so the walk still runs.
                data = new byte[0];
                TraceLog("无可用的有效待测数据。", TraceLogType.Warning, ass.MainPage.MainBlock);
            }

            foreach (Node node in ass.MainPage.MainBlock.NodeList)
            {
                 var subNodeTree = GetTreeNodes(data, node,0);
                 // Checked after every top-level node: once evaluation has cleared IfBlock, no
                 // partial tree is returned.
                 if (!IfBlock)
                 {
                     return null;
                 }
                foreach (var item in subNodeTree)
                {
                    root.SubNodes.Add(item);
                }
            }

            // Both values start at the extremes so that the first visited node sets them; Length
            // here holds the farthest end, not a length.
            int Offset = int.MaxValue;
            int Length = 0;

            GetOffsetLength(root.SubNodes, ref Offset, ref Length);


            ass.MainPage.MainBlock.offset = Offset;
            // E.g. nodes at (0,2) and (2,4) give Offset 0 and end 6, so Length 6; with no nodes,
            // Offset stays int.MaxValue and Length comes out as -int.MaxValue.
            ass.MainPage.MainBlock.Length = Length - Offset;
            root.Offset = ass.MainPage.MainBlock.offset;
            root.Length = ass.MainPage.MainBlock.Length;

            return root;
        }

        private void GetOffsetLength(List<TraceNode> nodes , ref int Offset, ref int Length)
        {
            // Visits the whole tree depth-first, tracking the smallest Offset and the largest
            // Offset + Length.
            foreach (TraceNode node in nodes)
            {
                if (Length < node.Offset + node.Length)
                {
                    Length = node.Offset + node.Length;
                }
                if (Offset > node.Offset)
                {
                    Offset = node.Offset;
                }
                GetOffsetLength(node.SubNodes,ref Offset,ref Length);
            }
        }
        /// <summary>
        /// 得到分析对象的所有节点
        /// </summary>
        private List<TraceNode> GetTreeNodes(byte[] data ,Node node,int offset)
        {
            // data is the slice the parent selected, and offset is that slice's absolute start in
            // the analysed bytes. Switch and while nodes get no entry of their own; their children
            // are returned in the caller's list.
            if (node.IsSwitchNode)
            {
                return GetSwitchNodes(data, node, offset);
            }

            if (node.IsWhileNode)
            {
                // Evaluating the while node's functions sets its Offset and Length, which select
                // the bytes the loop body repeats over.
                AssenTools.GetNodeValue(data, node.FunctionList,node);
                return GetWhileNodes(data.Skip(node.Offset).Take(node.Length).ToArray(), node,offset);
            }

            TraceNode tmpNode = new TraceNode();

            // Evaluation sets node.Offset and node.Length as a side effect, so they are read only
            // after this call.
            tmpNode.Text = string.Format("{0} : {1}", node.Name, AssenTools.GetNodeValue(data, node.FunctionList,node));

            if (!IfBlock)
            {
                return null;
            }

            tmpNode.Tag = node;
            tmpNode.Offset = node.Offset + offset;
            // E.g. 4 bytes of data and a node with Offset 1 and Length 10 give a shown length of
            // 3.
            if (data.Length < node.Length)
            {
                TraceLog("当前数据选择的范围已经超过数据限定范围。", TraceLogType.Warning,node);
                tmpNode.Length = data.Length - node.Offset;
            }
            else
            {
                tmpNode.Length = node.Length;
            }

            foreach (Node sub in node.SubNode)
            {
                // Children see only this node's bytes, with their absolute base moved on by
                // node.Offset; a null child result aborts this branch too.
                var subNodeTree = GetTreeNodes(data.Skip(node.Offset).Take(node.Length).ToArray(), sub, node.Offset + offset);
                if (subNodeTree == null)
                {
                    return null;
                }
                foreach (var item in subNodeTree)
                {
                    tmpNode.SubNodes.Add(item);
                }
            }
            return new List<TraceNode>() { tmpNode };
        }

        private List<TraceNode> GetSwitchNodes(byte[] data, Node node, int rawoffset)
        {
            List<TraceNode> Nodes = new List<TraceNode>();
            if (!IfBlock)
            {
                return null;
            }
            //获取判断依据数据
            string key = AssenTools.GetNodeValue(data, node.FunctionList,node);

            string skey = "";
            byte[] bData=new byte[0];

            try{
                // The value is "key,branch bytes" from switch_fun. Without a comma the indexing
                // throws, the error is logged and an empty list is returned.
                skey = key.Split(',')[0];
                bData = FormatTools.StrToArry(key.Split(',')[1]);
            }catch(Exception)
            {
                TraceLog("数据分析switch 分支方法产生错误，可能case 后面的判断项不是数字，请修改。", TraceLogType.Error, node);
                return Nodes;
            }
            uint nKey=0;
            if (!uint.TryParse(skey, out nKey))
            {
                TraceLog("数据分析switch 分支方法产生错误，可能case 后面的判断项不是数字，请修改。", TraceLogType.Error, node);
                return Nodes;
            }
            if (node.SwitchBlockMap.SwitchBlocks.Keys.Contains(nKey))
            {
                try
                {
                    // Branch children read the branch bytes, whose absolute start is rawoffset
                    // plus the switch node's Offset set by switch_fun.
                    foreach (Node swNode in node.SwitchBlockMap.SwitchBlocks[nKey].NodeList)
                    {
                        var subNodeTree = GetTreeNodes(bData, swNode,rawoffset+node.Offset);
                        foreach (var item in subNodeTree)
                        {
                            Nodes.Add(item);
                        }
                    }
                }
                catch (Exception)
                {
                    // Failures inside a branch are logged, and the children parsed so far are
                    // still returned.
                    TraceLog("分析switch 分支方法产生错误。", TraceLogType.Error, node);

                }
            }
            else if (node.SwitchBlockMap.DefBlock != null)
            {
                try
                {
                    foreach (Node swNode in node.SwitchBlockMap.DefBlock.NodeList)
                    {
                        var subNodeTree = GetTreeNodes(bData, swNode,rawoffset+node.Offset);
                        foreach (var item in subNodeTree)
                        {
                            Nodes.Add(item);
                        }
                    }
                }

                catch (Exception)
                {
                    TraceLog("分析switch 分支方法产生错误。", TraceLogType.Error, node);

                }
            }
            else
            {
                // With no matching case and no def block, only a warning is logged and an empty
                // list is returned.
                TraceLog("分析switch 时未找到" + skey + "对应的块。如果该条件下确实不存在对应的块，则请忽略。", TraceLogType.Warning, node);
            }
            return Nodes;
        }

        private  List<TraceNode> GetWhileNodes(byte[] data, Node node,int rawOffset)
        {
            List<TraceNode>  Nodes = new List<TraceNode>();
            int offset=0;

            // Each pass runs every member node once on the bytes left from offset, then moves
            // offset on by the farthest end any member reached.
            while(offset<data.Length)
            {
                int tmpMaxOff=0;
                foreach (Node wnode in node.WhileNodes)
                {
                    // Ends the loop with a warning when the farthest end in this pass already
                    // reaches the length of the whole loop data.
                    if (tmpMaxOff >= data.Length)
                    {
                        TraceLog("循环在使用过程中未找到数据，意外跳出。", TraceLogType.Warning, node);
                        return Nodes;
                    }
                    // The absolute base is the caller's base, plus the loop's Offset, plus the
                    // bytes consumed by earlier passes.
                    var subNodeTree = GetTreeNodes(data.Skip(offset).ToArray(), wnode,rawOffset+node.Offset+offset);
                    if (subNodeTree == null)
                    {
                        return null;
                    }
                    foreach (var item in subNodeTree)
                    {
                        Nodes.Add(item);
                    }

                    if (wnode.Offset + wnode.Length > tmpMaxOff)
                    {
                        tmpMaxOff = wnode.Offset + wnode.Length;
                    }
                }
                // If every member has zero end, tmpMaxOff stays 0 and the loop stops.
                if (tmpMaxOff == 0)
                {
                    break;
                }
                // E.g. members get(0,1) and get(0,1) end at 1 and 2, so each pass moves 2 bytes.
                offset += tmpMaxOff;
            }

            return Nodes;
        }

        /// <summary>
        /// 在抛出TracerLog信息前先检验一下接口是否为空
        /// </summary>
        public void TraceLog(string msg, TraceLogType traceType,TraceBase trace=null)
        {
            // With no subscriber, messages are dropped; the event is raised with a null sender.
            if (EventTraceLog == null)
            {
                return;
            }
            TraceEventArgs e = new TraceEventArgs
             {
                 Message = msg,
                 TraceLogType = traceType,
                 Trace = trace
             };

            EventTraceLog(null, e);
        }

        /// <summary>
        /// 在抛出输入Log信息前先检验一下接口是否为空
        /// </summary>
        /// <param name="outputStr">提示字符串</param>
        private string GetParamInput(string  outputStr )
        {
            if (ParamInputEvent == null)
            {
                // Without a handler the script receives an empty string; otherwise it gets
                // whatever the handler put in InputStr.
                return "";
            }
            InputEventEventArgs e = new InputEventEventArgs
            {
                OutputStr = outputStr
            };

            ParamInputEvent(this, e);
            return e.InputStr;
        }

    }
}
