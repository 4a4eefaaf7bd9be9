/*
 * Supplies new-script templates read from resources embedded in this assembly.
 */
namespace FenlerenExpress.Properties
{
    /// <summary>
    /// 新建脚本的模板，嵌入自 Resources\*.fenleren
    /// </summary>
    internal static class Resources
    {
        static string Read(string name)
        {
            // Every property read reopens and rereads the stream; the name must equal the embedded
            // resource's manifest name.
            using (var reader = new System.IO.StreamReader(typeof(Resources).Assembly.GetManifestResourceStream(name)))
            {
                return reader.ReadToEnd();
            }
        }

        internal static string MangoScript => Read("MangoScript.fenleren");

        internal static string MangoScript_Enum => Read("MangoScript_Enum.fenleren");
    }
}
