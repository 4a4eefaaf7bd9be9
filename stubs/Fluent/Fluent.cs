// Stand-in for the Fluent.Ribbon library (assembly Fluent), which is not served here.
// Only the members the project calls, on plain WPF controls: RibbonWindow is a Window,
// a ribbon Button is a Button, group boxes and tabs are headered item controls.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:fluent-ribbon", "Fluent")]

namespace Fluent
{
    public partial class RibbonWindow : Window { }

    [ContentProperty("Tabs")]
    public partial class Ribbon : ContentControl
    {
        public Ribbon() { Content = new ItemsControl { ItemsSource = Tabs }; }
        public ObservableCollection<RibbonTabItem> Tabs { get; } = new ObservableCollection<RibbonTabItem>();
        public object Menu { get; set; }
    }

    public partial class Backstage : ContentControl { }

    public partial class BackstageTabControl : TabControl { }

    public partial class BackstageTabItem : TabItem { }

    [ContentProperty("Groups")]
    public partial class RibbonTabItem : HeaderedContentControl
    {
        public RibbonTabItem() { Content = new ItemsControl { ItemsSource = Groups }; }
        public ObservableCollection<RibbonGroupBox> Groups { get; } = new ObservableCollection<RibbonGroupBox>();
    }

    public partial class RibbonGroupBox : HeaderedItemsControl { }

    public partial class DropDownButton : HeaderedItemsControl
    {
        public object Icon { get; set; }
        public RibbonControlSize Size { get; set; }
    }

    public enum RibbonControlSize { Small, Middle, Large }

    // The stand-in's buttons have one size: the definition is not applied.
    public partial class RibbonControlSizeDefinition
    {
        public RibbonControlSizeDefinition(string size) { }
    }

    public partial class Button : System.Windows.Controls.Button
    {
        public object Header { get => Content; set => Content = value; }
        public object Icon { get; set; }
        public object LargeIcon { get; set; }
        public RibbonControlSizeDefinition SizeDefinition { get; set; }
        public RibbonControlSize Size { get; set; }
    }

    public partial class ToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
        public object Header { get => Content; set => Content = value; }
        // Toggles that share a GroupName in one group box are exclusive.
        public string GroupName { get; set; }
        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            if (GroupName == null || Parent == null) return;
            foreach (var t in LogicalTreeHelper.GetChildren(Parent).OfType<ToggleButton>())
                if (t != this && t.GroupName == GroupName) t.IsChecked = false;
        }
    }

    public partial class ComboBox : System.Windows.Controls.ComboBox
    {
        public object Header { get; set; }
    }

    /// <summary>A number box: a Slider holding Value between Minimum and Maximum.</summary>
    public partial class Spinner : Slider
    {
        public object Header { get; set; }
        public string Format { get; set; }
    }

    public partial class AppTheme
    {
        public string Name { get; }
        public AppTheme(string name) { Name = name; }
    }

    public partial class Accent
    {
        public string Name { get; }
        public Accent(string name) { Name = name; }
    }

    /// <summary>Keeps the chosen theme and accent by name; plain WPF has no ribbon styles to swap.</summary>
    public static partial class ThemeManager
    {
        static Tuple<AppTheme, Accent> current = Tuple.Create(new AppTheme("BaseLight"), new Accent("Blue"));
        public static AppTheme GetAppTheme(string name) => new AppTheme(name);
        public static Accent GetAccent(string name) => new Accent(name);
        public static Tuple<AppTheme, Accent> DetectAppStyle() => current;
        public static void ChangeAppStyle(Application app, Accent accent, AppTheme theme) { current = Tuple.Create(theme, accent); }
    }
}
