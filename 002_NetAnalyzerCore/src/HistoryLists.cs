/*
 * Keeps most-recently-used string lists in small XML files. RecentList reads its items when
 * constructed, treating a missing or unreadable file as an empty list, moves re-added values to
 * the front and writes everything back on Save. Three static wrappers each create one RecentList
 * for their own file on first access. Changes stay in memory until the matching save method is
 * called, and the lists have no length limit.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Core
{
    /// <summary>
    /// 最近使用列表：最新的在最前，不重复；保存为 &lt;root&gt;&lt;item&gt;…&lt;/item&gt;&lt;/root&gt;
    /// </summary>
    internal class RecentList
    {
        readonly string path, root, item;
        internal List<string> Items;

        internal RecentList(string path, string root, string item)
        {
            this.path = path;
            this.root = root;
            this.item = item;
            try
            {
                // Only elements with the item name directly under the root are read; malformed XML
                // or a missing root is caught and gives an empty list.
                Items = File.Exists(path) ? XDocument.Load(path).Root.Elements(item).Select(e => e.Value).ToList() : new List<string>();
            }
            catch (System.Exception)
            {
                Items = new List<string>();
            }
        }

        internal void AddOrMoveFrist(string value)
        {
            // Remove then insert keeps a single copy: adding c to [a, b, c] gives [c, a, b].
            Items.Remove(value);
            Items.Insert(0, value);
        }

        internal void Save()
        {
            // Creates the folder first so saving works before the folder exists.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new XDocument(new XElement(root, Items.Select(i => new XElement(item, i)))).Save(path);
        }
    }

    /// <summary>
    /// 最近打开的数据包文件
    /// </summary>
    public static class FileManager
    {
        internal static RecentList list;
        /// <summary>
        /// Created on first use; the internal field lets the list be set before then.
        /// </summary>
        static RecentList L => list ?? (list = new RecentList(Config.FileListPath, "FileList", "File"));
        public static List<string> FileList => L.Items;
        public static void AddOrMoveFrist(string file) => L.AddOrMoveFrist(file);
        public static void Del(string file) => L.Items.Remove(file);
        public static void SaveFileList() => L.Save();
    }

    /// <summary>
    /// 最近打开的转换项目文件
    /// </summary>
    public static class PjtFileManager
    {
        static RecentList list;
        /// <summary>
        /// Stored beside the packet-file history, using the same root and item element names.
        /// </summary>
        static RecentList L => list ?? (list = new RecentList(Path.Combine(Path.GetDirectoryName(Config.FileListPath), "PjtFileList.xml"), "FileList", "File"));
        public static List<string> FileList => L.Items;
        public static void AddOrMoveFrist(string file) => L.AddOrMoveFrist(file);
        public static void Del(string file) => L.Items.Remove(file);
        public static void SaveFileList() => L.Save();
    }

    /// <summary>
    /// 过滤器历史（与FilterListForm共用FilterList.xml）
    /// </summary>
    public static class FilterManager
    {
        static RecentList list;
        /// <summary>
        /// Kept in the application's startup folder.
        /// </summary>
        static RecentList L => list ?? (list = new RecentList(System.Windows.Forms.Application.StartupPath + "\\FilterList.xml", "FilterList", "Filter"));
        public static List<string> FilterList => L.Items;
        public static void AddOrMoveFrist(string filter) => L.AddOrMoveFrist(filter);
        public static void SaveFilterList() => L.Save();
    }
}
