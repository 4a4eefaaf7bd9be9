// Stand-in for the Fluent.Ribbon library (assembly Fluent), which is not served here.
// Only the members the project calls, on plain WPF controls: RibbonWindow is a Window,
// a ribbon Button is a Button, group boxes and tabs are headered item controls.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:fluent-ribbon", "Fluent")]
[assembly: XmlnsPrefix("urn:fluent-ribbon", "Fluent")]

namespace Fluent
{
    public class RibbonWindow : Window { }

    [ContentProperty("Tabs")]
    public class Ribbon : ContentControl
    {
        public Ribbon() { Content = new ItemsControl { ItemsSource = Tabs }; }
        public ObservableCollection<RibbonTabItem> Tabs { get; } = new ObservableCollection<RibbonTabItem>();
        public object Menu { get; set; }
    }

    public class Backstage : ContentControl { }

    public class BackstageTabControl : TabControl { }

    public class BackstageTabItem : TabItem { }

    [ContentProperty("Groups")]
    public class RibbonTabItem : HeaderedContentControl
    {
        public RibbonTabItem() { Content = new ItemsControl { ItemsSource = Groups }; }
        public ObservableCollection<RibbonGroupBox> Groups { get; } = new ObservableCollection<RibbonGroupBox>();
    }

    public class RibbonGroupBox : HeaderedItemsControl { }

    public class DropDownButton : HeaderedItemsControl { }

    public enum RibbonControlSize { Small, Middle, Large }

    public class RibbonControlSizeDefinition
    {
        public string Size { get; }
        public RibbonControlSizeDefinition(string size) { Size = size; }
    }

    public class Button : System.Windows.Controls.Button
    {
        public object Header { get => Content; set => Content = value; }
        public object Icon { get; set; }
        public object LargeIcon { get; set; }
        public RibbonControlSizeDefinition SizeDefinition { get; set; }
        public RibbonControlSize Size { get; set; }
    }

    public class ToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
        public object Header { get => Content; set => Content = value; }
    }

    public class ComboBox : System.Windows.Controls.ComboBox
    {
        public object Header { get; set; }
    }

    /// <summary>A number box: a Slider holding Value between Minimum and Maximum.</summary>
    public class Spinner : Slider
    {
        public object Header { get; set; }
        public string Format { get; set; }
    }

    public class AppTheme
    {
        public string Name { get; }
        public AppTheme(string name) { Name = name; }
    }

    public class Accent
    {
        public string Name { get; }
        public Accent(string name) { Name = name; }
    }

    /// <summary>Keeps the chosen theme and accent by name; plain WPF has no ribbon styles to swap.</summary>
    public static class ThemeManager
    {
        static Tuple<AppTheme, Accent> current = Tuple.Create(new AppTheme("BaseLight"), new Accent("Blue"));
        public static AppTheme GetAppTheme(string name) => new AppTheme(name);
        public static Accent GetAccent(string name) => new Accent(name);
        public static Tuple<AppTheme, Accent> DetectAppStyle() => current;
        public static void ChangeAppStyle(Application app, Accent accent, AppTheme theme) { current = Tuple.Create(theme, accent); }
    }
}
