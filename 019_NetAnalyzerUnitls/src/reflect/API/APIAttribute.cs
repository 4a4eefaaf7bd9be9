using System;

namespace NetAnalyzer.Unitls.reflect.API
{
    /// <summary>
    /// 插件API的标注类：类说明
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class APIClassAttribute : Attribute
    {
        /// <summary>
        /// 描述
        /// </summary>
        public String Description { get; set; }
    }

    /// <summary>
    /// 插件API的标注类：成员说明
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
    public class APIMemberAttribute : Attribute
    {
        /// <summary>
        /// 描述
        /// </summary>
        public String Description { get; set; }
    }
}
