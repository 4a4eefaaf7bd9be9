using System.Text;
using System.IO;

namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// 文件读写
    /// </summary>
    public class CodeFileTools
    {
        /// <summary>
        /// 写入
        /// </summary>
        /// <param name="path"></param>
        /// <param name="content"></param>
        public static void W(string path, string content)
        {
            // Overwrites any existing file. Encoding.UTF8 writes a byte order mark at the start.
            using (StreamWriter writer = new StreamWriter(path, false, Encoding.UTF8))
            {
                writer.Write(content);
            }
        }

        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string R(string path)
        {
            // This StreamReader constructor detects byte order marks, so the BOM written by
            // W is not returned as content.
            using (StreamReader reader = new StreamReader(path, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

    }
}
