// Stand-in for the Fluent.Ribbon library (assembly Fluent), which is not served here.
// Only the members the project calls, on plain WPF controls: RibbonWindow is a Window,
// a ribbon Button is a Button, the ribbon is a TabControl whose tabs show their group boxes
// side by side, and the backstage menu is the content of a first "文件" header.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:fluent-ribbon", "Fluent")]

namespace Fluent
{
    public partial class RibbonWindow : Window { }

    /// <summary>
    /// A strip of tab headers with the selected one's content below. The first header, "文件",
    /// is shown while Menu is set and holds the menu (the backstage); the others are the Tabs.
    /// </summary>
    [ContentProperty("Tabs")]
    public partial class Ribbon : ContentControl
    {
        readonly TabControl strip = new TabControl();
        readonly TabItem menuHeader = new TabItem { Header = "文件", Visibility = Visibility.Collapsed };

        public Ribbon()
        {
            strip.Items.Add(menuHeader);
            strip.SelectionChanged += OnStripSelectionChanged;
            Tabs.CollectionChanged += (s, e) =>
            {
                Sync(Tabs, strip.Items, 1);
                if (IsInitialized && strip.SelectedItem == null) strip.SelectedItem = FirstVisibleTab;
            };
            Content = strip;
        }

        public ObservableCollection<RibbonTabItem> Tabs { get; } = new ObservableCollection<RibbonTabItem>();

        public object Menu
        {
            get => menuHeader.Content;
            set
            {
                menuHeader.Content = value;
                menuHeader.Visibility = value == null ? Visibility.Collapsed : Visibility.Visible;
                if (value is Backstage b) b.Owner = this;
            }
        }

        // Once all tabs of the XAML are in, the first visible one is selected.
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            if (!(strip.SelectedItem is RibbonTabItem t) || t.Visibility != Visibility.Visible) strip.SelectedItem = FirstVisibleTab;
        }

        /// <summary>Puts the items of from into to, in the same order, from index offset on.</summary>
        internal static void Sync<T>(IList<T> from, IList to, int offset)
        {
            foreach (var x in to.OfType<T>().Except(from).ToList()) to.Remove(x);
            for (int i = 0; i < from.Count; i++)
            {
                int at = to.IndexOf(from[i]);
                if (at == i + offset) continue;
                if (at >= 0) to.RemoveAt(at);
                to.Insert(i + offset, from[i]);
            }
        }
    }

    public partial class Backstage : ContentControl { }

    /// <summary>Headers on the left; a button among the items stands in the header strip itself.</summary>
    public partial class BackstageTabControl : TabControl
    {
        public BackstageTabControl() { TabStripPlacement = Dock.Left; }
        protected override bool IsItemItsOwnContainerOverride(object item) => item is UIElement;
    }

    public partial class BackstageTabItem : TabItem { }

    /// <summary>A tab of the ribbon; its content is its Groups side by side, wrapping when narrow.</summary>
    [ContentProperty("Groups")]
    public partial class RibbonTabItem : TabItem
    {
        public RibbonTabItem()
        {
            var panel = new WrapPanel();
            Content = panel;
            Groups.CollectionChanged += (s, e) => Ribbon.Sync(Groups, panel.Children, 0);
        }
        public ObservableCollection<RibbonGroupBox> Groups { get; } = new ObservableCollection<RibbonGroupBox>();
    }

    /// <summary>A group: its header above its controls, which stand in a row and wrap.</summary>
    public partial class RibbonGroupBox : HeaderedItemsControl
    {
        public RibbonGroupBox()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
            Margin = new Thickness(4, 0, 4, 0);
        }
    }

    /// <summary>
    /// The header with a ▾ toggle; the items drop down in a popup below it, which a click on an item
    /// closes. A split button's header stands beside the toggle, so a click on it is its own Click.
    /// </summary>
    public partial class DropDownButton : HeaderedItemsControl
    {
        static readonly ControlTemplate dropTemplate = DropTemplate(false), splitTemplate = DropTemplate(true);

        static ControlTemplate DropTemplate(bool split)
        {
            const string header = "<ContentPresenter Content='{TemplateBinding Header}' VerticalAlignment='Center'/>";
            return (ControlTemplate)XamlReader.Parse(string.Format("<ControlTemplate TargetType='HeaderedItemsControl'"
                + " xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>"
                + "<StackPanel Orientation='Horizontal'>{0}<ToggleButton x:Name='drop'><StackPanel Orientation='Horizontal'>{1}<TextBlock Text=' ▾'/></StackPanel></ToggleButton>"
                + "<Popup IsOpen='{{Binding IsChecked, ElementName=drop}}' StaysOpen='False'><Border Background='{{x:Static SystemColors.WindowBrush}}' BorderBrush='Gray' BorderThickness='1'>"
                + "<ItemsPresenter/></Border></Popup></StackPanel></ControlTemplate>", split ? header : "", split ? "" : header));
        }

        static DropDownButton()
        {
            // The toggle's Click stays here (a split button's Click is ButtonBase's event too); an item's closes the
            // drop-down, and a button's in a split button's drop-down is not the split button's own Click.
            RoutedEventHandler click = (s, e) =>
            {
                var d = (DropDownButton)s;
                if (e.OriginalSource == d.GetTemplateChild("drop")) e.Handled = true;
                else
                {
                    d.IsDropDownOpen = false;
                    if (d is SplitButton && e.OriginalSource != d && e.RoutedEvent == System.Windows.Controls.Primitives.ButtonBase.ClickEvent) e.Handled = true;
                }
            };
            EventManager.RegisterClassHandler(typeof(DropDownButton), System.Windows.Controls.Primitives.ButtonBase.ClickEvent, click, true);
            EventManager.RegisterClassHandler(typeof(DropDownButton), System.Windows.Controls.MenuItem.ClickEvent, click, true);
        }

        public DropDownButton() { Template = this is SplitButton ? splitTemplate : dropTemplate; }

        internal bool IsDropDownOpen
        {
            get => (GetTemplateChild("drop") as System.Windows.Controls.Primitives.ToggleButton)?.IsChecked == true;
            set { if (GetTemplateChild("drop") is System.Windows.Controls.Primitives.ToggleButton t) t.IsChecked = value; }
        }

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
