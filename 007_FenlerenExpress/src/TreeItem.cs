/*
 * View-model node for the script library tree; it notifies WPF bindings of renames and builds the
 * node's file-system path from its chain of parents.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;

namespace FenlerenExpress
{
    /// <summary>
    /// 脚本库树的节点：文件夹或脚本；Path 由父节点的路径（根为脚本目录）和 Text 组成，改名后随之改变
    /// </summary>
    public class TreeItem : INotifyPropertyChanged
    {
        string text;
        public string Text
        {
            get { return text; }
            // Only Text raises PropertyChanged; changing it also changes Path, which is computed
            // on each read.
            set { text = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text))); }
        }
        public SolidColorBrush Foreground { get; set; }
        public ImageSource Icon { get; set; }
        public bool IsDir { get; set; }
        public TreeItem Parent { get; set; }
        public ObservableCollection<TreeItem> Items { get; } = new ObservableCollection<TreeItem>();
        /// <summary>
        /// Recomputed by walking up through Parent on every read: a script a.fenleren inside folder
        /// x gives MangoScriptDir\x\a.fenleren.
        /// </summary>
        public string Path => System.IO.Path.Combine(Parent == null ? NetAnalyzer.Unitls.Config.MangoScriptDir : Parent.Path, Text);

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
