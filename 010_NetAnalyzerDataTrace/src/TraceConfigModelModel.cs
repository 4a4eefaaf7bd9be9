/*
 * Gathers the settings of a trace view in one serializable object. It holds a list of CodeModel
 * entries with an index into that list, a raw byte payload, a scale, the window size and maximized
 * state, and a layout byte blob. Each member is a private field behind a plain get/set property
 * with no validation. Only the constructor does any work: it creates an empty code list.
 */
using System;
using System.Collections.Generic;

namespace NetAnalyzer.DataTrace
{
    [Serializable]
    public class TraceConfigModelModel
    {

        private List<CodeModel> codeList;        /// <summary>
        /// 代码内容
        /// </summary>
        public List<CodeModel> CodeList
        {
            get
            {
                return codeList;
            }
            set
            {
                codeList = value;
            }
        }

        /// <summary>
        /// The setter does not check the index against CodeList.Count. With an empty list, even 0
        /// points at no entry, so readers must bounds-check before indexing.
        /// </summary>
        private int codeIndex;        /// <summary>
        /// 当前代码索引
        /// </summary>
        public int CodeIndex
        {
            get
            {
                return codeIndex;
            }
            set
            {
                codeIndex = value;
            }
        }


        /// <summary>
        /// The array is stored and returned by reference. Changes a caller makes to its elements
        /// change the stored data.
        /// </summary>
        private byte[] data;
        public byte[] Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }


        private double traceScale;
        public double TraceScale
        {
            get
            {
                return traceScale;
            }
            set
            {
                traceScale = value;
            }
        }

        private double traceWindowsWidth;
        public double TraceWindowsWidth
        {
            get
            {
                return traceWindowsWidth;
            }
            set
            {
                traceWindowsWidth = value;
            }
        }

        private double traceWindowsHeight;
        public double TraceWindowsHeight
        {
            get
            {
                return traceWindowsHeight;
            }
            set
            {
                traceWindowsHeight = value;
            }
        }

        private bool isTraceWindowsMax;
        public bool IsTraceWindowsMax
        {
            get
            {
                return isTraceWindowsMax;
            }
            set
            {
                isTraceWindowsMax = value;
            }
        }

        /// <summary>
        /// The layout bytes are kept as given and are not read or checked here.
        /// </summary>
        private byte[] traceLayout;
        public byte[] TraceLayout
        {
            get
            {
                return traceLayout;
            }
            set
            {
                traceLayout = value;
            }
        }



    

        /// <summary>
        /// The list starts empty rather than null for objects built here. A later CodeList set can
        /// still replace it with null.
        /// </summary>
        public TraceConfigModelModel()
        {
            codeList = new List<CodeModel>();
        }

    }
}
