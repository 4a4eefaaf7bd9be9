/*
 * Thin wrapper over Tools' XML reading and writing that turns any read failure into null and makes
 * sure the target folder exists before writing.
 */
using System;
using System.IO;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Core
{
    /// <summary>
    /// XML序列化读写，交给 Tools.ReadByXML/WriteByXML（读取失败返回默认值，保存时建立目录）
    /// </summary>
    internal static class XmlStore
    {
        internal static T Load<T>(string path) where T : class
        {
            try
            {
                return Tools.ReadByXML<T>(path);
            }
            catch (Exception)
            {
                // Any exception while reading yields null, so callers must fall back to their own
                // defaults.
                return null;
            }
        }

        internal static void Save<T>(T data, string path)
        {
            // The target directory is created first; CreateDirectory does nothing when it already
            // exists.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Tools.WriteByXML(data, path);
        }
    }
}
