/*
 * Lists the script functions a library type exposes, by reflection over the public instance
 * methods declared on that type itself. TraceFlagAttribute carries the documentation for each
 * method. GetFunctions returns bare names for every such method, while GetFunctionsAll keeps only
 * methods whose first attribute is TraceFlag and turns each into a MethodModel. Both map
 * switch_fun and while_fun to the keywords switch and while, which cannot be C# method names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MangoScriptLib.API
{
    /// <summary>
    /// 对方法进行标记的特性类
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class TraceFlagAttribute : Attribute
    {

        public string Description { get; set; }
        public string Detials { get; set; }
        public bool IsAdatpCmdLine { get; set; }
        public TraceIOType Input { get; set; }
        public TraceIOType Output { get; set; }
        public string[] ParamList { get; set; }
        public string DefaultVale { get; set; }

        public string ExpCode { get; set; }
        public TraceFlagAttribute()
        {

        }
    }
    public class ReflectManager
    {
        /// <summary>
        /// 获得函数库中所有函数
        /// </summary>
        public static string[] GetFunctions(Type tracFunctionLib)
        {

            // DeclaredOnly leaves out inherited members, but overrides declared in the type still
            // appear, hence the name filter below. Public property accessors such as get_X would
            // also be listed.
            MethodInfo[] methodInfos = tracFunctionLib.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);

            List<string> tmp = new List<string>();
            foreach (MethodInfo item in methodInfos)
            {
                if (item.Name == "ToString" || item.Name == "GetHashCode" || item.Name == "GetType" || item.Name == "Equals")
                continue;
                if (item.Name == "switch_fun")
                {
                    tmp.Add("switch");
                }
                else if (item.Name == "while_fun")
                {
                    tmp.Add("while");
                }
                else
                {
                    tmp.Add(item.Name);
                }
            }
            // Distinct removes repeats from overloads that share a name.
            return tmp.Distinct().ToArray();

        }

        /// <summary>
        /// 获得方法库中所有方法的说明信息
        /// </summary>
        public static MethodModel[] GetFunctionsAll(Type tracFunctionLib)
        {
            MethodInfo[] methodInfos = tracFunctionLib.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);

            List<MethodModel> tmp = new List<MethodModel>();
            foreach (MethodInfo item in methodInfos)
            {
                if (item.Name == "ToString" || item.Name == "GetHashCode" || item.Name == "GetType" || item.Name == "Equals")
                    continue;
                var mm = MethodModel.GetMethodModel(item);
                if (mm != null)
                {
                    if (mm.Name == "switch_fun")
                    {
                        mm.Name = "switch";
                    }
                    else if (mm.Name == "while_fun")
                    {
                        mm.Name = "while";
                    }

                    tmp.Add(mm);
                    
                }
            }

            // Distinct relies on MethodModel.Equals and its constant GetHashCode, so models are
            // de-duplicated by Name after the keyword renaming and one model per name is kept.
            return tmp.Distinct().ToArray();

        }



    }
}
