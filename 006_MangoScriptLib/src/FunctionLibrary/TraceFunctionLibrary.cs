using MangoScriptLib.API;

namespace MangoScriptLib.FunctionLibrary
{
    /// <summary>
    /// Empty: its public instance methods, if any, are what ReflectManager lists.
    /// </summary>
    public class TraceFunctionLibrary
    {
        public TraceFunctionLibrary()
        {

        }
    }
}
