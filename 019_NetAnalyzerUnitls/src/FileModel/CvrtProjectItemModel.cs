/*
 * Serializable project entry, tagged by DataType as a section, text or data item, carrying text
 * fields and a raw byte payload.
 */
using System;

namespace NetAnalyzer.Unitls.FileModel
{
    /// <summary>
    /// 项目数据结构
    /// </summary>
    [Serializable]
    public class CvrtProjectItemModel
    {
        public CvrtProjectType DataType { get; set; }
        public string SectionText { get; set; }
        public string Content { get; set; }
        public byte[] Data { get; set; }
        public string Data_CodeLine { get; set; }
        public string Data_Value { get; set; }
        public string Data_Content { get; set; }
    }
}
