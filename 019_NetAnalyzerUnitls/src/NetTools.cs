/*
 * Queries WMI for every Win32_NetworkAdapterConfiguration instance and turns each IP-enabled
 * adapter into a NetItem holding its first IP address, subnet mask and default gateway.
 * GetRouterSctipt builds argument text for the Windows route command from one NetItem, either
 * adding a host route for the item's address through its gateway or deleting it. Run then starts
 * route with that text. IsSet changes when the text is built, not when Run executes it.
 */
using System;
using System.Management;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace NetAnalyzer.Unitls
{
    public class NetTools
    {

 
        public static List<NetItem> GetIPConfig()
        {
            //获取所有启用IP协议的网络适配器
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            List<NetItem> list = new List<NetItem>();
            foreach (ManagementObject mo in moc)
            {
                // Adapters without IP enabled are skipped, so the returned list can be empty.
                if (Convert.ToBoolean(mo["IPEnabled"]) == true)//判断是否启用IP协议
                {
                    NetItem n = new NetItem();
                    // Each WMI value is an array and only element 0 is kept; a missing or empty
                    // array leaves that property null.
                    string[] ips = mo["IPAddress"] as string[];
                    if (ips != null && ips.Count() > 0)
                    {
                        n.IPAddress = ips[0];
                    }
                    string[] IPSubMask = mo["IPSubnet"] as string[];
                    if (IPSubMask != null && IPSubMask.Count() > 0)
                    {
                        n.IPSubMask = IPSubMask[0];
                    }
                    string[] Geteways = mo["DefaultIPGateway"] as string[];
                    if (Geteways != null && Geteways.Count() > 0)
                    {
                        n.IPGateway = Geteways[0];
                    }

                    list.Add(n);
                }
            }
            return list;
        }

        public static string  GetRouterSctipt(bool ON_OFF,NetItem n)
        {
            string arg = "" ;
            if (ON_OFF)
            {
                arg = string.Format("add {0} mask 255.255.255.255 {1} metric 1", n.IPAddress, n.IPGateway);
                n.IsSet = true;
            }
            else
            {
                arg = string.Format("delete {0}", n.IPAddress, n.IPGateway);
                n.IsSet = false;
            }
            return arg;
        }

        public static void Run(string cmd)
        {
            // Starts route and returns at once, without waiting for it to exit or reading its
            // output.
            Process.Start("route", cmd);
        }
    }

    public class NetItem
    {
        public string IPAddress { set; get; }
        public string IPSubMask { set; get; }

        public string IPGateway { set; get; }

        public bool IsSet { set; get; }
        public override string ToString()
        {
            return string.Format("{0}    {1}    {2}", IPAddress, IPSubMask, IPGateway);
        }
    }
}
