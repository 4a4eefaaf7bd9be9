// Stand-in for CS-Script (assembly CSScriptLibrary), which is not served here.
// CSScript.Load compiles the given C# file with the framework's CSharpCodeProvider into an
// in-memory assembly that references the assemblies loaded in the current AppDomain.
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Reflection;
using Microsoft.CSharp;

namespace CSScriptLibrary
{
    public static class CSScript
    {
        public static Assembly Load(string scriptFile)
        {
            var parameters = new CompilerParameters { GenerateInMemory = true };
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.Location != "" && a != typeof(object).Assembly)
                .GroupBy(a => a.GetName().Name).Select(g => g.First()))
            {
                parameters.ReferencedAssemblies.Add(asm.Location);
            }
            using (var provider = new CSharpCodeProvider())
            {
                CompilerResults results = provider.CompileAssemblyFromFile(parameters, scriptFile);
                if (results.Errors.HasErrors)
                {
                    throw new ApplicationException(string.Join(Environment.NewLine,
                        results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString())));
                }
                return results.CompiledAssembly;
            }
        }
    }

    /// <summary>Creates objects from a script assembly.</summary>
    public class AsmHelper
    {
        readonly Assembly assembly;

        public AsmHelper(Assembly asm) { assembly = asm; }

        public object CreateObject(string typeName, params object[] args)
        {
            return assembly.CreateInstance(typeName, false, BindingFlags.Public | BindingFlags.Instance, null, args, null, null);
        }
    }
}
