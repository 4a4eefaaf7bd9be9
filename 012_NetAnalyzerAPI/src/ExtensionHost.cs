/*
 * Loads extensions and wires them into the host UI through shared static state. The host
 * application first assigns the static UI containers (ribbon, tabs, groups and context menus), and
 * then calls IniteMods. IniteMods looks in each subfolder of Config.ModsPath: it compiles .cs
 * files with CSScript and reflects over .mod and .dll assemblies to find IPlugins types. It then
 * drops entries on the ignore list and passes the rest to LoadExtensions, which calls each
 * extension's OnInite and inserts its controls into those containers. Every progress and failure
 * message goes out through the ExtensionLoadOutput event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Forms;
using CSScriptLibrary;
using Fluent;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.reflect.API;

namespace NetAnalyzer.API
{
    /// <summary>
    ///     插件扩展类，提供需要快速访问的UI成员，以及控制台日志输出方法。所有成员通过静态成员方式访问，UI部分提供了对NetAnalyzer所有菜单的访问权限，你可以自由添加或修改这些UI成员，其中大部分UI菜单使用Fluent方案，可以参考Fluent.Ribbon项目提供的方案，如果不想使用其他功能，可以对UI进行隐藏，因为删除这些菜单可能引起不可以预知的错误。
    /// </summary>
    [APIClass(Description = "插件扩展类，提供需要快速访问的UI成员，以及控制台日志输出方法。所有成员通过静态成员方式访问，UI部分提供了对NetAnalyzer所有菜单的访问权限，你可以自由添加或修改这些UI成员，其中大部分UI菜单使用Fluent方案，可以参考Fluent.Ribbon项目提供的方案，如果不想使用其他功能，可以对UI进行隐藏，因为删除这些菜单可能引起不可以预知的错误。")]
    public class ExtensionHost
    {
        /// <summary>
        ///     扩展发生的事件
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")] public static event ExtensionHandler ExtensionLoadOutput;

        /// <summary>
        /// Public logging entry for extensions: it always reports at Info level, with an empty file
        /// name and name, and passes a null sender to subscribers.
        /// </summary>
        [APIMember(Description = "控制台日志输出。通过插件控制台可以看到输出的日志信息。")]
        public static void Log(string message)
        {
            // With no subscriber attached, the message is dropped silently.
            if (ExtensionLoadOutput != null)
            {
                var tem = new ExtensionEventArgs
                    {ExtensionType = ExtensionMessageType.Info, FileName = "", Name = "", Message = message};

                ExtensionLoadOutput(null, tem);
            }
        }


        /// <summary>
        /// LoadExtensions inserts extension tabs at index 4 of Tabs, so this ribbon must already
        /// hold at least four tabs. Otherwise the insert throws, and that extension is logged as
        /// failed.
        /// </summary>
        [APIMember(Description = "NetAnalyzer提供的整个UI菜单，包含对“文件”，“开始”，“数据”，“分析”，“工具”，“配置”等菜单面板的的集中访问容器框架。")]
        public static Ribbon RibbonHost { get; set; }

        [APIMember(Description = "Fluent开始菜单面板")]
        public static RibbonTabItem RibTabStart { get; set; }

        [APIMember(Description = "Fluent分析菜单面板")]
        public static RibbonTabItem RibTabAnalyise { get; set; }

        [APIMember(Description = "Fluent数据菜单面板")]
        public static RibbonTabItem RibTabData { get; set; }

        [APIMember(Description = "Fluent工具菜单面板")]
        public static RibbonTabItem RibTabTools { get; set; }

        [APIMember(Description = "Fluent配置菜单面板")]
        public static RibbonTabItem RibTabConfig { get; set; }


        [APIMember(Description = "数据包列表右击菜单，基于WinForm的ContextMenuStrip UI类")]
        public static ContextMenuStrip GridMenuHost { get; set; }

        [APIMember(Description = "数据包协议树右击菜单，基于WinForm的ContextMenuStrip UI类")]
        public static ContextMenuStrip TreeMenuHost { get; set; }

        [APIMember(Description = "数据包十六进制版面右击菜单，基于WPF的ContextMenu UI类")]
        public static System.Windows.Controls.ContextMenu HexMenuHost { get; set; }


        /// <summary>
        /// LoadExtensions recomputes this group's Visibility after each extension, so it stays
        /// collapsed until some extension adds a button.
        /// </summary>
        [APIMember(Description = "NetAnalyzer工具菜单中扩展组面板，该部分主要用于添加简单插件启动按钮。")]
        public static RibbonGroupBox ribToolsGroupEx { get; set; }

        /// <summary>
        /// Like ribToolsGroupEx, this is shown only once it holds at least one item from an
        /// extension.
        /// </summary>
        [APIMember(Description = "NetAnalyzer针对于自定义分析原始数据分析扩展下拉列表添加转换功能。")]
        public static DropDownButton HexToolsHost { get; set; }

        [APIMember(Description = "该控件Hex转换窗口的输出控件，可以根据自己的需求输出数据。")]
        public static System.Windows.Controls.RichTextBox HextxtOutput { get; set; }

        [APIMember(Description = "NetAnalyzer中的十六进制显示面板。")]
        public static HexEditor HexEditor { get; set; }


        /// <summary>
        ///     HEx转换控件的事件处理函数
        /// </summary>
        public static CvrtShowOutputHandler HexShowOutput;

        /// <summary>
        ///     系统加载的静态插件扩展。
        /// </summary>
        public static List<PlugeItem> PluginList = new List<PlugeItem>();

        /// <summary>
        ///     CSScript脚本
        /// </summary>
        public static List<ScriptItem> ScripsList = new List<ScriptItem>();

        /// <summary>
        ///     禁止加载的插件
        /// </summary>
        public static List<string> ModsIgnoreList = new List<string>();

        /// <summary>
        /// Rebuilds both extension lists from scratch on each call. Nothing here removes controls
        /// that an earlier call added to the UI containers. The UI properties must be set
        /// beforehand, because a null container throws inside LoadExtensions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void IniteMods()
        {
            PluginList.Clear();
            ScripsList.Clear();

            // The ignore list is replaced only when the file exists; otherwise it keeps whatever
            // it held before. Its entries are matched against the full file path of each plugin or
            // script.
            if (File.Exists(Config.ModsIgnoreFile))
            {
                ModsIgnoreList = Tools.ReadByXML<List<string>>(Config.ModsIgnoreFile);
            }

            Log("开始加载插件扩展...");

            // Only the immediate subfolders of the mods path are scanned, one level deep. Files
            // placed directly in the mods path, or in deeper folders, are not loaded.
            var allFiles = Directory.GetDirectories(Config.ModsPath);
            foreach (var file in allFiles)
            {
                Log(file);
                var ModsFiles = Directory.GetFiles(file);
                foreach (var modfile in ModsFiles)
                {
                    Log(modfile);
                    var fileName = Path.GetFileName(modfile);
                    // Lowercasing makes the extension test case-insensitive, so "Tool.CS" is
                    // treated as a script just like "tool.cs".
                    if (modfile.ToLower().EndsWith(".cs"))
                    {
                        try
                        {
                            // The compiled script must contain a class Scripts.FrmScriptsClass
                            // with a parameterless constructor that derives from ExBase. If the
                            // class is missing or has another base, the as-cast yields null and a
                            // warning is logged.
                            var Script = CSScript.Load(modfile);
                            var asmHelper = new AsmHelper(Script);
                            var Item = asmHelper.CreateObject("Scripts.FrmScriptsClass", new object[0]) as ExBase;

                            if (Item != null)
                            {
                                ScripsList.Add(new ScriptItem
                                    {Item = (ExBase) Item, FileName = fileName, FilePath = modfile});
                                Log("载入CSScript脚本扩展 : ", ExtensionMessageType.Info, modfile, fileName);
                            }
                            else
                            {
                                Log("载入脚本扩展失败，不是完整的NetScriptExtension扩展类文件。",
                                    ExtensionMessageType.Warning, modfile, fileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log("载入脚本扩展失败，错误消息 : " + ex.Message + "\r\n跟踪 : " + ex.StackTrace,
                                ExtensionMessageType.Error, modfile, fileName);
                        }
                    }
                    else if (modfile.ToLower().EndsWith(".mod") || modfile.ToLower().EndsWith(".dll"))
                    {
                        try
                        {
                            // Every type in the assembly is checked, so one file can add several
                            // PlugeItems. Because the try wraps the whole loop, an exception from
                            // GetTypes or from one constructor stops the scan of the remaining
                            // types in that file.
                            var assembly = Assembly.LoadFrom(modfile);
                            var entry = assembly.GetTypes();

                            foreach (var v in entry)
                            {
                                // The interface is looked up by its full name string. Types that
                                // do not implement it are reported as skipped, not as errors.
                                if (v.GetInterface("NetAnalyzer.API.IPlugins") != null)
                                {
                                    // CreateInstance by full name uses the public parameterless
                                    // constructor.
                                    var Item = (IPlugins) assembly.CreateInstance(v.FullName);

                                    PluginList.Add(new PlugeItem
                                        {FileName = fileName, Item = Item, FilePath = modfile});
                                    Log("载入插件扩展 : ", ExtensionMessageType.Info, modfile, fileName);
                                }
                                else
                                {
                                    Log("跳过加载类型 : " + v.ToString(), ExtensionMessageType.Warning, modfile, fileName);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log("载入插件扩展失败，错误消息 : " + ex.Message + "\r\n跟踪 : " + ex.StackTrace,
                                ExtensionMessageType.Error, modfile, fileName);
                        }
                    }
                }
            }

            // The ignore list is applied only here, so ignored files still appear in PluginList
            // and ScripsList but are never initialised. Plugins that implement IPlugins without
            // deriving from ExBase are likewise kept in the list but never injected.
            var tem = PluginList.Where(p => !ModsIgnoreList.Contains(p.FilePath) && p.Item is ExBase)
                .Select(p => p.Item as ExBase);
            Log("加载---生成系统静态插件实例列表 : PluginList, 或者系统静态插件.");
            // Plugins are loaded before scripts, so script UI is inserted after plugin UI at the
            // same fixed positions.
            LoadExtensions(tem.ToList());

            Log("加载脚本---生成系统静态脚本实例列表 : ScripsList, 或者系统静态脚本.");

            LoadExtensions(ScripsList.Where(p => !ModsIgnoreList.Contains(p.FilePath)).Select(p => p.Item).ToList());
        }

        /// <summary>
        /// Each extension is wrapped in its own try, so one failure does not stop the rest.
        /// Controls already added before the exception stay in the UI, because nothing rolls them
        /// back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void LoadExtensions(List<ExBase> extensions)
        {
            foreach (var pluginbase in extensions)
                try
                {
                    // OnInite runs before any Get* call, so extensions can build their controls
                    // during initialisation.
                    pluginbase.OnInite(); //初始化扩展
                    //生成UI控件
                    var tab = pluginbase.GetRibbonTab();


                    // Each tab is inserted at the fixed index 4, so later tabs push earlier ones
                    // right. For example, tabs A then B end up as B at index 4 and A at index 5.
                    if (tab != null)
                    {
                        foreach (var ribtab in tab)
                        {
                            //插入整体UI菜单
                            RibbonHost.Tabs.Insert(4, ribtab);
                        }
                    }


                    var buttons = pluginbase.GetPluginsButton();
                    if (buttons != null)
                    {
                        foreach (var item in buttons)
                        {
                            //工具集中module扩展区域插入按钮
                            ribToolsGroupEx.Items.Add(item);
                        }
                    }

                    // Collapsing the group when it is empty keeps a blank group from showing in
                    // the Tools tab.
                    ribToolsGroupEx.Visibility = ribToolsGroupEx.HasItems ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                    // Groups go in at index 1 of the Tools tab, so they land after the first group
                    // and appear in reverse of the order they were returned.
                    var Rgroups = pluginbase.GetPluginsGroups();
                    if (Rgroups != null)
                    {
                        foreach (var rgroup in Rgroups)
                        {
                            //插入工具集面板
                            RibTabTools.Groups.Insert(1, rgroup);
                        }
                    }


                    // The grid and tree menus are WinForms ContextMenuStrips and take
                    // ToolStripItems, while the hex menu below is a WPF ContextMenu.
                    var toolstrips = pluginbase.GetGridRightMenu();
                    if (toolstrips != null)
                    {
                        foreach (var toolstrip in toolstrips)
                        {
                            //插入数据集菜单
                            GridMenuHost.Items.Add(toolstrip);
                        }
                    }

                    var tree_toolstrips = pluginbase.GetTreeRightMenu();
                    if (tree_toolstrips != null)
                    {
                        foreach (var toolstrip in tree_toolstrips)
                        {
                            //插入协议树菜单
                            TreeMenuHost.Items.Add(toolstrip);
                        }
                    }

                    var hexMenus = pluginbase.GetHexRightMenu();
                    if (hexMenus != null)
                    {
                        foreach (var toolstrip in hexMenus)
                        {
                            //插入十六进制菜单
                            HexMenuHost.Items.Add(toolstrip);
                        }
                    }

                    // Converter entries go into the hex tools drop-down, and its visibility is
                    // refreshed straight afterwards.
                    var hexCvrts = pluginbase.GetHexCvrtMenu();
                    if (hexCvrts != null)
                    {
                        foreach (var hexcvrt in hexCvrts)
                        {
                            //hex转换扩展中添加按钮
                            HexToolsHost.Items.Add(hexcvrt);
                        }
                    }


                    HexToolsHost.Visibility = HexToolsHost.HasItems ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                    // On success, the extension's runtime type name fills the name field and the
                    // file name is left empty.
                    Log("加载扩展成功，扩展主体注入NetAnalyzer主程序.",
                        ExtensionMessageType.Info, "", pluginbase.GetType().ToString());
                }
                catch (Exception ex)
                {
                    Log(
                        "加载扩展失败，错误消息 : " + ex.Message + "\r\n跟踪 : " + ex.StackTrace,
                        ExtensionMessageType.Error, "", pluginbase.GetType().ToString());
                }
        }

        /// <summary>
        /// Private overload used while loading, which carries the message level and the source file
        /// and name to event subscribers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Log(string message, ExtensionMessageType type, string fileName, string name)
        {
            if (ExtensionLoadOutput != null)
            {
                var tem = new ExtensionEventArgs
                    {ExtensionType = type, FileName = fileName, Name = name, Message = message};

                ExtensionLoadOutput(null, tem);
            }
        }
    }
}
