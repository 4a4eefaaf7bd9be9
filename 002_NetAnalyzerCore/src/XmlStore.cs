using System;
using System.IO;
using System.Xml.Serialization;

namespace NetAnalyzer.Core
{
    /// <summary>
    /// XML序列化读写（读取失败返回默认值）
    /// </summary>
    internal static class XmlStore
    {
        internal static T Load<T>(string path) where T : class
        {
            try
            {
                using (var fs = File.OpenRead(path)) return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static void Save<T>(T data, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var fs = File.Create(path)) new XmlSerializer(typeof(T)).Serialize(fs, data);
        }
    }
}
