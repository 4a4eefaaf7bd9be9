/*
 * Returns the version of the assembly that contains LanguageMode, read from its metadata on each
 * access.
 */
namespace NetAnalyzer.Unitls.language
{
   internal class Version
    {
        public static string VersionStr {
            get {
                System.Reflection.Assembly CurrentAssembly = System.Reflection.Assembly.GetAssembly(typeof(LanguageMode));
                return CurrentAssembly.GetName().Version.ToString();
            }
        }
    }
}
