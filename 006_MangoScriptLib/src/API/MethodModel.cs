/*
 * Describes one script function for help text and generated documents. TraceIOType names the kind
 * of value a function takes or returns. MethodModel is filled only through GetMethodModel, from a
 * method's TraceFlag attribute. ToString renders it as plain text, and models compare by Name
 * alone, so collections of models can drop duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace MangoScriptLib.API
{
    /// <summary>
    /// 标记调用类型
    /// </summary>
    [Flags]
    public enum TraceIOType
    {
        /// <summary>
        /// Byte字节集类型
        /// </summary>
        Bytes,
        /// <summary>
        /// 字符串类型
        /// </summary>
        Str,
        /// <summary>
        /// 数字类型
        /// </summary>
        Num,
        /// <summary>
        /// 时间类型
        /// </summary>
        Date,
        Image,
        Audio,
        Video,
        Object,
        Null,
    }

    /// <summary>
    /// MangoScript 方法说明类，用于文档生成等
    /// </summary>
    public class MethodModel
    {

        /// <summary>
        /// The private constructor means every instance comes from GetMethodModel.
        /// </summary>
        private MethodModel() { }
        public string Name { get; set; }
        public string Description { get; set; }
        public string DefaultValue { get; set; }
        public List<string> ParamList { get; set; } = new List<string>();

        public string Detials { get; set; } = "";
        public string ExpCode { get; set; }

        public string InputType { get; set; }
        public string OutputType { get; set; }

        public string AdaptCmdLine { get; set; }
        /// <summary>
        /// Cache for ToString; an empty value means the text has not been built yet.
        /// </summary>
        string toString = "";

        public override string ToString()
        {
            // The text is built on the first call and then reused, so properties changed
            // afterwards no longer show in the result.
            if (string.IsNullOrEmpty(toString))
            {
                StringBuilder t = new StringBuilder();
                t.AppendLine("函数：" + Name);
                t.AppendLine(Description);
                t.AppendLine("适用于命令行：" + AdaptCmdLine);
                t.AppendLine("[输入]：" + InputType);
                t.AppendLine("[输出]：" + OutputType);
                if (ParamList.Count > 0)
                {
                    t.AppendLine("参数列表：");
                    foreach (string para in ParamList)
                    {
                        t.AppendLine("  " + para);
                    }
                }
                t.AppendLine("代码示例：");
                t.AppendLine(ExpCode);
                if (!string.IsNullOrEmpty(Detials))
                {
                    t.AppendLine("扩展信息：");
                    t.AppendLine(Detials);
                }
                toString = t.ToString();
            }
            return toString;
        }
        /// <summary>
        /// 根据MethodInfo的方法元数据，得到MethodModel(相应方法的描述信息)
        /// </summary>
        public static MethodModel GetMethodModel(MethodInfo mi)
        {
           
            MethodModel mm = new MethodModel();
            mm.Name = mi.Name;
            // Reads only the first custom attribute; a method with no attributes, or one whose
            // first attribute is another type, is skipped as null.
            var attr = mi.GetCustomAttributes(false).FirstOrDefault() as TraceFlagAttribute;
            // A null result here makes ReflectManager.GetFunctionsAll leave the method out of the
            // documentation.
            if (attr == null)
            {
                return null;
            }
            mm.InputType = mm.TraceFlagToString(attr.Input);
            mm.OutputType = mm.TraceFlagToString(attr.Output);
            // The attribute's array is copied into a new list, and a missing array becomes an
            // empty list, so later code reads ParamList.Count without a null check.
            mm.ParamList = attr.ParamList==null?new List<string>(): attr.ParamList.ToList();
            mm.Description =attr.Description;
            mm.DefaultValue = attr.DefaultVale;
            mm.ExpCode = attr.ExpCode;
            mm.Detials = attr.Detials;
            // HtmlDocument compares this yes/no text literally to pick the badge colour, so the
            // two strings must stay in step.
            mm.AdaptCmdLine = attr.IsAdatpCmdLine?"是":"否";
            return mm;
        }

        private string TraceFlagToString(TraceIOType a)
        {
            // Only exact single values are matched. Image, Audio, Video and any other value fall
            // back to Enum.ToString, e.g. Video gives "Video".
            switch (a)
            {
                case TraceIOType.Bytes:
                    return "字节";
                case TraceIOType.Num:
                    return "数字";
                case TraceIOType.Str:
                    return "字符串";
                case TraceIOType.Date:
                    return "时间";
                case TraceIOType.Null:
                    return "无";
                case TraceIOType.Object:
                    return "对象和文件";
                default:
                    break;
            }
            return a.ToString();
        }


        /// <summary>
        /// 要求Name判断一样即可
        /// </summary>
        public override bool Equals(object obj)
        {
            MethodModel a = obj as MethodModel;
            if (a == null)         
                return false;
            // Two models with the same Name are equal even if every other property differs; two
            // null Names also compare equal.
            return Name == a.Name;
        }

        public override int GetHashCode()
        {
            // A constant hash puts every model in one bucket, so Distinct and hash sets fall back
            // to Equals and compare by Name; this keeps hashing consistent with Equals.
            return 1;
        }

    }
}
