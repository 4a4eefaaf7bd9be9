/*
 * Keeps two settings stores backed by XML files through XmlStore and uses the second to decode
 * payloads. AppType maps TCP and UDP ports to application names, and TraceFlags binds ports to
 * MangoScript files. Each store is loaded on first access, cached in a static field, and replaced
 * by an empty object when loading returns null; the Save methods write the cached object back to
 * the same file. Trace picks an enabled flag for the transport type and either port, runs its
 * script over the payload, and converts the result into a WinForms tree.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MangoScriptLib;
using NetAnalyzer.Log;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Core
{
    /// <summary>
    /// 端口 -> 应用程序名称
    /// </summary>
    public class AppType
    {
        public NetAnalyzer.Unitls.SerDictionary<int, string> TcpLst = new NetAnalyzer.Unitls.SerDictionary<int, string>();
        public NetAnalyzer.Unitls.SerDictionary<int, string> UdpLst = new NetAnalyzer.Unitls.SerDictionary<int, string>();
    }

    public static class PacketTools
    {
        //端口表文件
        internal static string path;
        internal static AppType dicAppType;

        public static AppType DicAppType => dicAppType ?? (dicAppType = XmlStore.Load<AppType>(FilePath) ?? new AppType());

        static string FilePath => path ?? (path = Config.AppProtoclXMLPath);

        public static void SaveAppPort() => XmlStore.Save(DicAppType, FilePath);
    }

    public enum TraceType { Tcp, Udp }

    /// <summary>
    /// 端口绑定的MangoScript脚本
    /// </summary>
    public class TraceFlag
    {
        public ushort Flag { get; set; }
        public bool IsVaild { get; set; }
        public string MangoScriptPath { get; set; }
        public TraceType TraceType { get; set; }
    }

    /// <summary>
    /// MangoScript解析得到的节点，Postion为脚本数据在包中的起始位置
    /// </summary>
    public class MangoModel
    {
        public int Postion { get; set; }
        public TraceNode Node { get; set; }
    }

    /// <summary>
    /// 用端口绑定的MangoScript脚本解析载荷
    /// </summary>
    public static class PacketTracerExtension
    {
        internal static List<TraceFlag> traceFlags;
        static readonly TraceManager manager = new TraceManager();

        public static List<TraceFlag> TraceFlags => traceFlags ?? (traceFlags = XmlStore.Load<List<TraceFlag>>(FilePath) ?? new List<TraceFlag>());

        /// <summary>
        /// The trace list lives in TraceFlags.xml, in the same folder as the application protocol
        /// XML file.
        /// </summary>
        static string FilePath => Path.Combine(Path.GetDirectoryName(Config.AppProtoclXMLPath), "TraceFlags.xml");

        public static void SaveTraces() => XmlStore.Save(TraceFlags, FilePath);

        // 端口编辑器保存的是相对 MangoScriptDir 的脚本名
        static string ScriptPath(TraceFlag f) => Path.IsPathRooted(f.MangoScriptPath) ? f.MangoScriptPath : Config.MangoScriptDir + f.MangoScriptPath;

        /// <summary>
        /// 端口有绑定脚本时返回解析树（Tag为MangoModel），否则null
        /// </summary>
        internal static TreeNode Trace(TraceType type, int srcPort, int dstPort, byte[] payload, int postion)
        {
            // The first matching flag wins, whether the port is the source or the destination.
            // Flags whose script file is missing are skipped. Example: a UDP 5000 flag matches
            // both 5000→6000 and 6000→5000.
            TraceFlag flag = TraceFlags.FirstOrDefault(f => f.IsVaild && f.TraceType == type && (f.Flag == srcPort || f.Flag == dstPort) && File.Exists(ScriptPath(f)));
            if (flag == null) return null;
            try
            {
                // The script is compiled from its file on every call.
                TraceNode root = manager.Analyse(payload, manager.AssemCodeByFile(ScriptPath(flag)));
                return root == null ? null : Node(root, postion);
            }
            catch (System.Exception e)
            {
                // Script errors are logged and return null, the same result as having no script.
                LogWriter.W("MangoScript解析错误：" + flag.MangoScriptPath + " " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Copies the TraceNode tree recursively, giving every node the same postion (the payload's
        /// start in the packet) in its MangoModel tag.
        /// </summary>
        static TreeNode Node(TraceNode tn, int postion)
        {
            var n = new TreeNode(tn.Text) { Tag = new MangoModel { Postion = postion, Node = tn } };
            n.Nodes.AddRange(tn.SubNodes.Select(s => Node(s, postion)).ToArray());
            return n;
        }
    }
}
