/*
 * Maps running processes to the local IPv4 TCP and UDP ports they own, using the iphlpapi
 * owner-PID tables. Ports reads one table into a dictionary from process id to port list.
 * loadProcess fetches both tables once, then walks the processes sorted by name and emits one
 * ProcessItem for each process and protocol that has ports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

namespace NetAnalyzer.Core.ProcessManager
{
    /// <summary>
    /// One process and protocol row; Name reads "name (pid)".
    /// </summary>
    public class ProcessItem
    {
        public string Name { get; set; }
        public Icon Icon { get; set; }
        //TCP或UDP
        public string Protocol { get; set; }
        /// <summary>
        /// Local ports, each listed once; the list is empty for a TCP row that was added only
        /// because loadAll is set.
        /// </summary>
        public List<int> PortList { get; set; } = new List<int>();
    }

    /// <summary>
    /// 进程使用的本地端口（Windows iphlpapi）
    /// </summary>
    public static class NetProcessAPI
    {
        [DllImport("iphlpapi.dll")]
        static extern uint GetExtendedTcpTable(IntPtr table, ref int size, bool order, int af, int tableClass, int reserved);

        [DllImport("iphlpapi.dll")]
        static extern uint GetExtendedUdpTable(IntPtr table, ref int size, bool order, int af, int tableClass, int reserved);

        /// <summary>
        /// 每个进程每种协议一项；loadAll为假时只列出有端口的进程
        /// </summary>
        public static List<ProcessItem> loadProcess(bool loadAll)
        {
            var tcp = Ports(true);
            var udp = Ports(false);
            var result = new List<ProcessItem>();
            foreach (Process p in Process.GetProcesses().OrderBy(p => p.ProcessName))
            {
                Icon icon = null;
                try
                {
                    // MainModule cannot be read for every process; in that case the default
                    // application icon is used.
                    icon = Icon.ExtractAssociatedIcon(p.MainModule.FileName);
                }
                catch (Exception)
                {
                }
                // When loadAll is true, a TCP row is added for every process even without ports; a
                // UDP row is added only when the process owns a UDP port.
                foreach (var t in new[] { ("TCP", tcp), ("UDP", udp) })
                    if (t.Item2.TryGetValue(p.Id, out var ports) || loadAll && t.Item1 == "TCP")
                        result.Add(new ProcessItem { Name = p.ProcessName + " (" + p.Id + ")", Icon = icon ?? SystemIcons.Application, Protocol = t.Item1, PortList = ports ?? new List<int>() });
            }
            return result;
        }

        //进程号 -> 本地端口（IPv4）
        static Dictionary<int, List<int>> Ports(bool tcp)
        {
            var result = new Dictionary<int, List<int>>();
            // Rows have a fixed size: 24 bytes for TCP (six DWORDs ending with the PID) and 12
            // bytes for UDP.
            int size = 0, rowSize = tcp ? 24 : 12;
            //TCP_TABLE_OWNER_PID_ALL = 5，UDP_TABLE_OWNER_PID = 1
            Func<IntPtr, uint> get = buf => tcp ? GetExtendedTcpTable(buf, ref size, false, 2, 5, 0) : GetExtendedUdpTable(buf, ref size, false, 2, 1, 0);
            get(IntPtr.Zero);
            // The first call, with a null buffer, only reports the required size in size; the
            // second call fills the allocated buffer, and any non-zero result returns an empty
            // map.
            IntPtr table = Marshal.AllocHGlobal(size);
            try
            {
                if (get(table) != 0) return result;
                // The table starts with a 4-byte row count, followed by the rows.
                for (int i = 0, n = Marshal.ReadInt32(table); i < n; i++)
                {
                    // The port's two bytes are combined high byte first, so 0x1F 0x90 gives 8080.
                    IntPtr row = table + 4 + i * rowSize;
                    //本地端口（网络字节序）在TCP行第8字节、UDP行第4字节，进程号在行末
                    int lp = tcp ? 8 : 4, port = Marshal.ReadByte(row, lp) << 8 | Marshal.ReadByte(row, lp + 1);
                    int pid = Marshal.ReadInt32(row, rowSize - 4);
                    if (!result.ContainsKey(pid)) result[pid] = new List<int>();
                    // A port that appears on several rows, such as several connections, is
                    // recorded once per process.
                    if (!result[pid].Contains(port)) result[pid].Add(port);
                }
            }
            finally
            {
                // Freed even when the second call fails and the method returns early.
                Marshal.FreeHGlobal(table);
            }
            return result;
        }
    }
}
