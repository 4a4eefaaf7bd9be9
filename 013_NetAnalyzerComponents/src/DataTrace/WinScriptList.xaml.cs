using Fluent;
using NetAnalyzer.Unitls;
using System.IO;
using System.Windows;

namespace NetAnalyzer.DataTrace
{
    /// <summary>
    /// Picks a MangoScript from Config.MangoScriptDir (the scripts DataTrace saves there).
    /// SelectScript is the file name, relative to that folder. It lives in NetAnalyzer.Components
    /// under DataTrace's namespace, because DataTrace uses this assembly and not the other way.
    /// </summary>
    public partial class WinScriptList : RibbonWindow
    {
        public WinScriptList()
        {
            InitializeComponent();
        }

        public string SelectScript { get; private set; }

        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (!Directory.Exists(Config.MangoScriptDir)) return;
            foreach (string path in Directory.GetFiles(Config.MangoScriptDir))
            {
                lstScript.Items.Add(Path.GetFileName(path));
            }
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            if (lstScript.SelectedItem == null) return;
            SelectScript = lstScript.SelectedItem.ToString();
            DialogResult = true;
        }
    }
}
