/*
 * Serializable function description: raw argument text, a separate argument list that starts
 * empty, and a value string.
 */
using System;
using System.Collections.Generic;

namespace MangoScriptLib
{
    [Serializable]
    public class Function : TraceBase
    {
        public string ArgsStr { get; set; }
        public List<string> ArgList { get; set; }=new List<string>();

        public string Value { get; set; }
    }
}
