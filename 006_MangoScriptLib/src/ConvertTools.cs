/*
 * Copies a Dictionary into the library's serializable SerDictionary.
 */
using System.Collections.Generic;

namespace MangoScriptLib
{
    /// <summary>
    /// 本库内部的转换工具（internal：不与 NetAnalyzer.Unitls.ConvertTools 重名冲突）
    /// </summary>
    internal static class ConvertTools
    {
        /// <summary>
        /// 字典转为可序列化字典，保持原有顺序
        /// </summary>
        public static SerDictionary<TKey, TValue> ToSerDictionary<TKey, TValue>(Dictionary<TKey, TValue> dic)
        {
            SerDictionary<TKey, TValue> result = new SerDictionary<TKey, TValue>();
            // Entries are added in the source's enumeration order, and the source's keys are
            // already unique.
            foreach (var kv in dic)
                result.Add(kv.Key, kv.Value);
            return result;
        }
    }
}
