/*
 * A serializable settings model for the editor and trace window. It holds the list of code
 * entries, the panel and editor toggles, debug data buffers, the window size and scale, and the
 * docking layout as raw bytes.
 */
using System;
using System.Collections.Generic;

namespace FenlerenExpress
{
    [Serializable]
    public class TraceConfigModelModel
    {
        /// <summary>
        /// Starts out empty rather than null, so a new model can take entries without a null check.
        /// </summary>
        public List<CodeModel> CodeList { get; set; } = new List<CodeModel>();
        public bool isActityTree { get; set; } = true;
        public bool isActityData { get; set; } = true;
        public bool isActityLog { get; set; } = false;
        public bool isActityTrace { get; set; } = false;
        public bool IsAutoComplate { get; set; } = false;
        public bool IsEditShowSpace { get; set; } = false;
        public bool IsEditShowEnd { get; set; } = false;
        public bool IsEditHightRow { get; set; } = false;
        public bool IsMangoScriptSafe { get; set; } = false;

        /// <summary>
        /// Defaults to 0, and nothing here checks it against CodeList's count.
        /// </summary>
        public int CodeIndex { get; set; }
        //调试数据
        public byte[] Data { get; set; }

        /// <summary>
        /// Unlike CodeList, both Data and DataBuffer start out null.
        /// </summary>
        public List<byte[]> DataBuffer { get; set; }

        public double TraceScale { get; set; } = 0;
        public double TraceWindowsWidth { get; set; } = 0;
        public double TraceWindowsHeight { get; set; } = 0;

        public bool IsTraceWindowsMax { get; set; } = false;
        //Docking窗口布局
        public byte[] TraceLayout { get; set; } = null;
    }
    [Serializable]
    public class CodeModel
    {
        public string Title { get; set; }

        public string FilePath { get; set; }

        public bool IsFristPage { get; set; }
    }
}
