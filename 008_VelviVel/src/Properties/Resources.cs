/*
 * Supplies the new-script template read from a resource embedded in this assembly.
 */
namespace VelviVel.Properties
{
    /// <summary>
    /// 新建脚本的模板，嵌入自 007 的 Resources\MangoScript.fenleren
    /// </summary>
    internal static class Resources
    {
        internal static string MangoScript
        {
            get
            {
                // Each read reopens the stream by its manifest name and returns the full text.
                using (var reader = new System.IO.StreamReader(typeof(Resources).Assembly.GetManifestResourceStream("MangoScript.fenleren")))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
