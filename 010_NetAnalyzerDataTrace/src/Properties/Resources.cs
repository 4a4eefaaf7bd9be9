/*
 * Reads the embedded new-script template text from the assembly's manifest resources anew on each
 * TestCode access.
 */
namespace NetAnalyzer.DataTrace.Properties
{
    /// <summary>
    /// 新建脚本的模板，嵌入自 Resources\TestCode.fenleren
    /// </summary>
    internal static class Resources
    {
        internal static string TestCode
        {
            get
            {
                // A resource name that doesn't match gives a null stream, which the StreamReader
                // constructor rejects.
                using (var reader = new System.IO.StreamReader(typeof(Resources).Assembly.GetManifestResourceStream("TestCode.fenleren")))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
