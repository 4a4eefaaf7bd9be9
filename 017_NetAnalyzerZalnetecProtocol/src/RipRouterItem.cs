using System.Collections.Generic;
using System.Text;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.ZalnetecProtocol
{
    /// <summary>
    /// Rip路由项信息
    /// </summary>
    public class RipRouterItem
    {

        /// <summary>
        /// 地址族
         /// </summary>
        public ushort AddressFamily { get;protected set; }

        /// <summary>
        /// 路由标记
        /// </summary>
        public ushort RouteTag { get; protected set; }


        /// <summary>
        /// Ip地址
        /// </summary>
        public string IPaddress { get; protected set; }
        /// <summary>
        /// 地址掩码
        /// </summary>
        public string NetMask { get; protected set; }
        /// <summary>
        /// 数据报文将转发的下一站的ip地址
        /// </summary>
        public string NextHop { get; protected set; }
        /// <summary>
        /// 数据报文到达目的地址需要经过路由器的个数
        /// </summary>
        public int Metric { get; protected set; }

        /// <summary>
        /// 静态方法返回当前数据包里所有的路由项信息
        /// </summary>
        /// <param name="rawData"></param>
        /// <param name="postion"></param>
        /// <returns></returns>
        public static List<RipRouterItem> CreatRouterItem(byte[] rawData, int postion)
        {
            List<RipRouterItem> Items = new List<RipRouterItem>();
            // Each pass consumes 2 + 2 + 4 + 4 + 4 + 4 = 20 bytes; the loop runs only while a whole
            // item remains, so a trailing fragment shorter than 20 bytes is skipped.
            while (rawData.Length - postion >= 20)
            {
                RipRouterItem item = new RipRouterItem();
                // Fields are read in wire order; the offset is advanced right after each read, so
                // reordering these lines shifts every later field.
                item.AddressFamily = DataTransform.ToUInt16(DataTransform.GetBytes(rawData, postion, 2));
                postion += 2;
                item.RouteTag = DataTransform.ToUInt16(DataTransform.GetBytes(rawData, postion, 2));
                postion += 2;
                item.IPaddress = DataTransform.ToIPAddress(rawData, postion);
                postion += 4;
                item.NetMask = DataTransform.ToIPAddress(rawData, postion);
                postion += 4;
                item.NextHop = DataTransform.ToIPAddress(rawData, postion);
                postion += 4;
                item.Metric = DataTransform.ToInt32(DataTransform.GetBytes(rawData, postion, 4));
                postion += 4;
                Items.Add(item);
            }
            // An empty list comes back when postion already lies at or beyond the end.
            return Items;
        }
    }
}
