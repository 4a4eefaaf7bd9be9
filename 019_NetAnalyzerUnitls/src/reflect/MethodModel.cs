/*
 * Builds a display model for one reflected method from its TraceFlagAttribute. The constructor
 * copies the attribute's description, parameters, default value and example code, and turns its
 * input and output flags into text. ToString formats these values into a multi-line tip once and
 * then reuses that cached text. Equality compares the method name alone, so the Distinct calls in
 * ReflectManager drop overloads that share a name.
 */
using System.Collections.Generic;

namespace NetAnalyzer.Unitls.reflect {

    /// <summary>
    /// 方法模型
    /// </summary>
    public class MethodModel {
        /// <summary>
        /// 方法名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 参数列表
        /// </summary>
        public List<string> ParamList { get; set; }

        /// <summary>
        /// 默认参数值
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// 示例代码
        /// </summary>
        public string ExpCode { get; set; }

        /// <summary>
        /// 输入类型
        /// </summary>
        public string InputType { get; set; }

        /// <summary>
        /// 输出类型
        /// </summary>
        public string OutputType { get; set; }


        /// <summary>
        /// Reads only the method's own first custom attribute, since the false argument leaves out
        /// inherited ones. That attribute must be a TraceFlagAttribute, because tfa is dereferenced
        /// without a null check.
        /// </summary>
        public MethodModel(System.Reflection.MethodInfo mi) {
            // 初始化
            ParamList = new List<string>();
            // An empty Tip makes the first ToString call build the text and cache it.
            Tip = "";

            // 从方法上获取属性信息
            Name = mi.Name;
            object[] attrs = mi.GetCustomAttributes(false);
            TraceFlagAttribute tfa = attrs[0] as TraceFlagAttribute;
            InputType = StringConver(tfa.Input);
            OutputType = StringConver(tfa.Output);
            // Copies the attribute's array into a new list, so changing ParamList does not touch
            // the attribute. A null array gives an empty list, which keeps the Count check in
            // ToString valid.
            ParamList = tfa.ParamList == null ? new List<string>() : new List<string>(tfa.ParamList);
            Description = tfa.Description;
            DefaultValue = tfa.DefaultVale;
            ExpCode = tfa.ExpCode;
        }


        /// <summary>
        /// Checks the flags in the fixed order Bytes, Num, Str and appends each one that is set,
        /// with a trailing 、. For example, Bytes|Str gives "字节集、字符串、" and no flags give an empty
        /// string.
        /// </summary>
        private string StringConver(TraceIOType ttype) {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (ttype.HasFlag(TraceIOType.Bytes)) {
                sb.Append("字节集、");
            }
            if (ttype.HasFlag(TraceIOType.Num)) {
                sb.Append("数值、");
            }
            if (ttype.HasFlag(TraceIOType.Str)) {
                sb.Append("字符串、");
            }
            return sb.ToString();
        }

        private string Tip;

        /// <summary>
        /// Builds the text only while Tip is empty, so property changes made after the first call
        /// do not appear in the cached result.
        /// </summary>
        public override string ToString() {
            if (string.IsNullOrEmpty(Tip)) {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("名称：" + Name);
                sb.AppendLine(Description);
                sb.AppendLine("输入类型：" + InputType);
                sb.AppendLine("输出类型：" + OutputType);
                if (ParamList.Count > 0) {
                    sb.AppendLine("参数列表：");
                    foreach (string p in ParamList) {
                        sb.AppendLine("\t" + p);
                    }
                }
                sb.AppendLine("代码示例：");
                sb.AppendLine(ExpCode);
                Tip = sb.ToString();
            }


            return Tip;
        }

        public override bool Equals(object obj) {
            MethodModel next = obj as MethodModel;
            if (next == null) {
                return false;
            }
            return Name == next.Name;
        }

        /// <summary>
        /// A constant hash puts every instance in one bucket, so hashed collections and Distinct
        /// decide duplicates through Equals, that is, by Name.
        /// </summary>
        public override int GetHashCode() {
            return 1;
        }
    }
}
