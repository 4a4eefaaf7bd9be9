/*
 * Returns the version string of the assembly containing LanguageMode, read via reflection.
 */
using System.Reflection;

namespace Versioning
{
    internal class AssemblyVersionInfo
    {
        public static string GetAssemblyVersion()
        {
            Assembly a = Assembly.GetAssembly(typeof(NetAnalyzer.Unitls.language.LanguageMode));
            return a.GetName().Version.ToString();
        }
    }
}
