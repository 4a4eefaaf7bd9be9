/*
 * Holds one code entry: a title, a file path, the code text and two flags. Each value sits in a
 * private field behind a plain get/set property, with no checks, so null strings are stored as
 * given. TraceConfigModelModel keeps a list of these entries.
 */
using System;

namespace NetAnalyzer.DataTrace
{
    /// <summary>
    /// The Serializable attribute makes serializers that honor it store the private fields.
    /// Renaming a field changes the stored form.
    /// </summary>
    [Serializable]
    public class CodeModel
    {
        private string title;        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }


        private string filePath;        /// <summary>
        /// 路径
        /// </summary>
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
            }
        }

        private string code;        /// <summary>
        /// 代码
        /// </summary>
        public string Code
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
            }
        }


        /// <summary>
        /// Nothing in this class sets this flag, so it stays false until a caller assigns it.
        /// </summary>
        private bool isSavedFlag;
        public bool isSaved
        {
            get
            {
                return isSavedFlag;
            }
            set
            {
                isSavedFlag = value;
            }
        }
        private bool isFristPage;        /// <summary>
        /// 是否是起始窗口
        /// </summary>
        public bool IsFristPage
        {
            get
            {
                return isFristPage;
            }
            set
            {
                isFristPage = value;
            }
        }

    }
}
