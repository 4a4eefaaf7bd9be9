/*
 * Serializable data holder for a block: links to its ScriptAssem and Page, a title, StartPostion,
 * offset and Length values, and Node and Next lists that start empty.
 */
using System;
using System.Collections.Generic;

namespace MangoScriptLib
{
    [Serializable]
    public class Block:TraceBase
    {
        public ScriptAssem ScriptAssem { get; set; }
        public Page Page { get; set; }
        public int StartPostion { get; set; }
        public string Title { get; set; }
        public int offset { get; set; }
        public int Length { get; set; }
        public List<Node> NodeList { get; set; } = new List<Node >();
        public List<Next> NextList { get; set; } = new List<Next>();
       
    }
}
