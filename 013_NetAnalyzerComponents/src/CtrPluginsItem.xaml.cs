using NetAnalyzer.API;
using System.Windows.Controls;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// One row of WinPluginsEditor: a plug-in (with its metadata) or a script (file name only).
    /// A row is enabled while its file path is not in Ex.ModsIgnoreList; SetEnable flips that,
    /// and the list is saved by WinPluginsEditor.
    /// </summary>
    public partial class CtrPluginsItem : UserControl
    {
        public CtrPluginsItem()
        {
            InitializeComponent();
        }

        public IPlugins PluginItem { get; private set; }

        public string FilePath { get; private set; }

        public bool PluginEnable { get { return !Ex.ModsIgnoreList.Contains(FilePath); } }

        public void LoadInfo(IPlugins item, string fileName, string filePath)
        {
            PluginItem = item;
            imgIcon.Source = item.Icon;
            LoadInfo(fileName, filePath);
            labName.Text = item.PluginName;
            labDesc.Text = item.PluginDescription;
        }

        public void LoadInfo(string fileName, string filePath)
        {
            FilePath = filePath;
            labName.Text = fileName;
            labDesc.Text = filePath;
            ShowState();
        }

        public void SetEnable()
        {
            if (PluginEnable)
                Ex.ModsIgnoreList.Add(FilePath);
            else
                Ex.ModsIgnoreList.Remove(FilePath);
            ShowState();
        }

        void ShowState()
        {
            labState.Text = PluginEnable ? "已启用" : "已禁用";
            Opacity = PluginEnable ? 1 : 0.6;
        }
    }
}
