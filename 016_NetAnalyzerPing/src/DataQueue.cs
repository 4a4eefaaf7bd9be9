/*
 * A first-in, first-out list. In appends at the end, Out removes and returns the element at index
 * 0, and Data reads that element without removing it.
 */
using System.Collections.Generic;

namespace NetAnalyzer.Ping
{
    /// <summary>
    /// 队列数据处理
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DataQueue<T>
    {
        private List<T> DataList;
        public DataQueue()
        {
            DataList = new List<T>();
        }
        /// <summary>
        /// 清空数据
        /// </summary>
        public void Clear()
        {
            DataList.Clear();
        }
        /// <summary>
        /// 查看现在的数据
        /// </summary>
        public T Data
        {
            // On an empty queue this throws from the List indexer, while Out returns a default
            // value.
            get { return DataList[0]; }
        }
        /// <summary>
        /// Dqta的数据量
        /// </summary>
        public int Count
        {
            get { return DataList.Count; }
        }
        /// <summary>
        /// 将数据进行入队请求
        /// </summary>
        /// <param name="data"></param>
        public void In(T data)
        {
            DataList.Add(data);
        }
        /// <summary>
        /// 将队列中的数据出队
        /// </summary>
        /// <returns></returns>
        public T Out()
        {
            if (DataList.Count != 0)
            {
                T data= DataList[0];
                // RemoveAt(0) shifts every remaining element down one place, so each Out costs
                // time in proportion to Count.
                DataList.RemoveAt(0);
                return data;
            }
            // An empty queue yields default(T), which is null for reference types and zero for
            // numbers, so this result looks the same as a stored default value.
            return default(T);
        }
    }
}
