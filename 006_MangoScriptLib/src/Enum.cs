/*
 * Serializable type that maps UInt32 case values to string names, starting empty.
 */
using System;
using System.Collections.Generic;

namespace MangoScriptLib
{
    [Serializable]
    public class Enum: TraceBase
    {
        public Dictionary<UInt32, string> CaseList { get; set; } = new Dictionary<UInt32, string>();
    }
}
