using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// One process row of WinProcess: a check box with the process icon, name, protocol and
    /// ports. Tag keeps the NetAnalyzer.Core.ProcessManager.ProcessItem it shows.
    /// </summary>
    public class ProcessItem : UserControl
    {
        readonly CheckBox chk = new CheckBox { VerticalContentAlignment = VerticalAlignment.Center };

        public ProcessItem()
        {
            Content = chk;
        }

        public bool IsChecked { get { return chk.IsChecked == true; } }

        public void LoadInfo(string name, BitmapSource icon, string protocol, IEnumerable<int> ports)
        {
            StackPanel sp = new StackPanel { Orientation = Orientation.Horizontal };
            sp.Children.Add(new Image { Source = icon, Width = 16, Height = 16, Margin = new Thickness(2, 0, 6, 0) });
            sp.Children.Add(new TextBlock { Text = name + "    " + protocol + "    " + string.Join(",", ports) });
            chk.Content = sp;
        }
    }
}
