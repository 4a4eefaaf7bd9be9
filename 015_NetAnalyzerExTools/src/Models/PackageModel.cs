/*
 * Plain data holder for one extension package. Every member is an auto-property with a public
 * getter and setter, and none checks or defaults its value beyond its type's default.
 */
using System;

namespace NetAnalyzer.Models
{
    /// <summary>
    /// 扩展包(.pim)的内容，由PackageTools按XML序列化读写；ZipData是加密的zip。
    /// </summary>
    public class PackageModel
    {
        public string Content { get; set; }

        public string Key { get; set; }

        public string PackageName { get; set; }

        public byte[] ZipData { get; set; }

        public int Version { get; set; }

        public string PackageRootDir { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
