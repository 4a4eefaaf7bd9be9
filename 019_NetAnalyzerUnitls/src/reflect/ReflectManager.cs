/*
 * Lists the public static and instance methods of a type through reflection, either as names or as
 * MethodModel objects built from each method's TraceFlagAttribute. Both methods skip the four
 * object methods by name, replace constructor names with a fixed label, and remove duplicates
 * before returning an array.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NetAnalyzer.Unitls.reflect {

    /// <summary>
    /// 反射管理器
    /// </summary>
    public class ReflectManager {

        /// <summary>
        /// 获取类中的方法名
        /// </summary>
        /// <param name="tracFunctionLib"></param>
        /// <returns></returns>
        public static string[] GetFunctions(System.Type tracFunctionLib) {
            // Instance and Static must be given alongside Public; with Public alone, GetMethods
            // returns nothing.
            MethodInfo[] methodinfos = tracFunctionLib.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
            List<string> methodstrs = new List<string>();
            foreach (MethodInfo mi in methodinfos) {
                // Filtering by name also drops overloads of these names that the type declares
                // itself.
                if (mi.Name == "ToString" || mi.Name == "Equals" || mi.Name == "GetHashCode" || mi.Name == "GetType") {
                    continue;
                }
                if (mi.Name == ".ctor") {
                    methodstrs.Add("TracFunctionLib");
                } else if (mi.Name == ".cctor") {
                    methodstrs.Add("TracFunctionLib");
                } else {
                    methodstrs.Add(mi.Name);
                }
            }

            // Distinct collapses overloads into one name in first-seen order, so two Parse
            // overloads yield a single "Parse" entry.
            return methodstrs.Distinct().ToArray();
        }

        /// <summary>
        /// 获取方法模型
        /// </summary>
        /// <param name="tracFunctionLib"></param>
        /// <returns></returns>
        public static MethodModel[] GetFunctionsAll(System.Type tracFunctionLib) {
            MethodInfo[] methodinfos = tracFunctionLib.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
            List<MethodModel> methodstrs = new List<MethodModel>();
            foreach (MethodInfo mi in methodinfos) {
                if (mi.Name == "ToString" || mi.Name == "Equals" || mi.Name == "GetHashCode" || mi.Name == "GetType") {
                    continue;
                }

                // Each remaining method needs a TraceFlagAttribute as its first attribute, or the
                // MethodModel constructor throws.
                MethodModel model = new MethodModel(mi);
                if (model.Name == ".ctor") {
                    model.Name = "TracFunctionLib";
                } else if (model.Name == ".cctor") {
                    model.Name = "TracFunctionLib";
                }

                methodstrs.Add(model);
            }

            // Distinct relies on MethodModel.Equals, so among overloads that share a name only the
            // first model from GetMethods is kept.
            return methodstrs.Distinct().ToArray();
        }


    }
}
