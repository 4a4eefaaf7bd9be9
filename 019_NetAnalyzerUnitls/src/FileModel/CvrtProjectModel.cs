/*
 * Serializable project made of an ordered list of items that starts empty; CvrtProjectType tags
 * each item as a section, text or data.
 */
using System;
using System.Collections.Generic;

namespace NetAnalyzer.Unitls.FileModel
{
    /// <summary>
    /// 项目数据结构
    /// </summary>
    [Serializable]
    public class CvrtProjectModel
    {
        public List<CvrtProjectItemModel> ProjectItems { get; set; } = new List<CvrtProjectItemModel>();
    }

    [Serializable]
    public enum CvrtProjectType
    {
        Section=0,
        Text=1,
        Data=2
    }
}
