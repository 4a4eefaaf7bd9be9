/*
 * Static name and version strings. Version is read on every access, and getVersionAndName joins
 * the two with a space.
 */
namespace NetAnalyzer.Ver
{
    /// <summary>
    /// 程序名称与版本(版本取本程序集的四段版本号)
    /// </summary>
    public class NetAnalyzerVersion
    {
        public static string Name { get { return "NetAnalyzer"; } }

        public static string Version { get { return Versioning.AssemblyVersionInfo.GetAssemblyVersion(); } }

        public static string getVersionAndName { get { return Name + " " + Version; } }
    }
}
