/*
 * Defines the base for extension classes as a set of virtual hooks that a subclass overrides only
 * where needed. Each get-method returns null by default and OnInite does nothing, so an unmodified
 * subclass adds nothing. The hooks return arrays of UI pieces from two toolkits: Fluent ribbon
 * buttons, groups and tabs, WinForms ToolStripMenuItem entries, and WPF MenuItem entries. ModsDir
 * exposes the shared Config.ModsPath value and keeps no per-instance state.
 */
using System;
using Fluent;
using System.Windows.Forms;
using System.Windows.Controls;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.API
{
    /// <summary>
    /// 插件交互基础类，提供用于插件接入类的基本的初始接口方法，对于插件接口类，无论是基于.NET程序集还是基于CSharpScript都需要继承此类。
    /// </summary>
    [NetAnalyzer.Unitls.reflect.API.APIClass(Description = "插件交互基础类，提供用于插件接入类的基本的初始接口方法，对于插件接口类，无论是基于.NET程序集还是基于CSharpScript都需要继承此类。")]
    public class ExBase
    {
        /// <summary>
        /// 当前插件文件所在的文件夹
        /// </summary>
        [NetAnalyzer.Unitls.reflect.API.APIMember(Description = "当前插件文件所在的文件夹")]
        public String ModsDir
        {
            // Read-only, with no setter, so a subclass cannot point it elsewhere.
            get
            {
                // Read from Config on every access rather than cached, so a later change to
                // Config.ModsPath shows up here.
                return Config.ModsPath;
            }
        }
        /// <summary>
        /// 当插件被启动时执行的方法，通过该方法，可以对插件进行运行开始前的初始化操作。比如对现有NetAnalyzerUI进行调整等。
        /// </summary>
        [NetAnalyzer.Unitls.reflect.API.APIMember(Description = "当插件被启动时执行的方法，通过该方法，可以对插件进行运行开始前的初始化操作。比如对现有NetAnalyzerUI进行调整等。")]
        public virtual void OnInite()
        {

        }
        /// <summary>
        /// 快捷方法，可以通过该方法在NetAnalyzer工具菜单的扩展组面板中添加一组按钮。
        /// </summary>
        [NetAnalyzer.Unitls.reflect.API.APIMember(Description = "快捷方法，可以通过该方法在NetAnalyzer工具菜单的扩展组面板中添加一组按钮。")]
        public virtual Fluent.Button[] GetPluginsButton()
        {
            // The default null stands for "no buttons"; an override returns the Fluent buttons for
            // the extension group.
            return null;
        }
        /// <summary>
        /// 快捷方法，可以通过该方法在NetAnalyzer工具菜单添加一组扩展面板
        /// </summary>
        [NetAnalyzer.Unitls.reflect.API.APIMember(Description = "快捷方法，可以通过该方法在NetAnalyzer工具菜单添加一组扩展面板")]
        public virtual RibbonGroupBox[] GetPluginsGroups()
        {
            return null;
        }
        /// <summary>
        /// 快捷方法，可以通过该方法在NetAnalyzer数据包列表的右击菜单中添加一组菜单选项。
        /// </summary>
        [NetAnalyzer.Unitls.reflect.API.APIMember(Description = "快捷方法，可以通过该方法在NetAnalyzer数据包列表的右击菜单中添加一组菜单选项。")]
        public virtual ToolStripMenuItem[] GetGridRightMenu()
        {
            // Uses the WinForms ToolStripMenuItem type, unlike the WPF MenuItem that
            // GetHexRightMenu returns.
            return null;
        }
        /// <summary>
        /// 快捷方法，可以通过该方法在NetAnalyzer数据包分析树面板的右击菜单中添加一组菜单选项。
        /// </summary>
        [NetAnalyzer.Unitls.reflect.API.APIMember(Description = "快捷方法，可以通过该方法在NetAnalyzer数据包分析树面板的右击菜单中添加一组菜单选项。")]
        public virtual ToolStripMenuItem[] GetTreeRightMenu()
        {
            return null;
        }
        /// <summary>
        /// 快捷方法，可以通过该方法在NetAnalyzer分析菜单的扩展菜单下添加一组针对于十六进制面板中数据的转换方法。
        /// </summary>
        [NetAnalyzer.Unitls.reflect.API.APIMember(Description = "快捷方法，可以通过该方法在NetAnalyzer分析菜单的扩展菜单下添加一组针对于十六进制面板中数据的转换方法。")]
        public virtual Fluent.Button[] GetHexCvrtMenu()
        {
            // Returns Fluent buttons, the same type as GetPluginsButton, but these are meant for
            // hex-data conversion entries.
            return null;
        }
        /// <summary>
        /// 快捷方法，可以通过该方法在NetAnalyzer十六进制面板的右击菜单中添加一组菜单选项。
        /// </summary>
        [NetAnalyzer.Unitls.reflect.API.APIMember(Description = "快捷方法，可以通过该方法在NetAnalyzer十六进制面板的右击菜单中添加一组菜单选项。")]
        public virtual System.Windows.Controls.MenuItem[] GetHexRightMenu()
        {
            return null;
        }
        /// <summary>
        /// 快捷方法，可以通过该方法在NetAnalyzer菜单栏添加一组菜单。
        /// </summary>
        [NetAnalyzer.Unitls.reflect.API.APIMember(Description = "快捷方法，可以通过该方法在NetAnalyzer菜单栏添加一组菜单。")]
        public virtual RibbonTabItem[] GetRibbonTab()
        {
            // The default null adds no tabs; an override returns whole Ribbon tabs rather than
            // groups or buttons.
            return null;
        }
    }
}
