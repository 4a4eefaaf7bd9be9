// Stand-in for Fluent.Ribbon (assembly Fluent): members the main program 011 (NetAnalyzer) uses
// that the other Fluent.*.cs files lack, on plain WPF controls. A tab is selected by setting its
// IsSelected; the ribbon then reports it as SelectedTabItem and raises SelectedTabChanged.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Fluent
{
    public partial class Ribbon
    {
        static Ribbon()
        {
            EventManager.RegisterClassHandler(typeof(Ribbon), RibbonTabItem.SelectedEvent,
                new RoutedEventHandler((s, e) => ((Ribbon)s).SelectedTabItem = (RibbonTabItem)e.OriginalSource));
        }

        public ObservableCollection<RibbonContextualTabGroup> ContextualGroups { get; } = new ObservableCollection<RibbonContextualTabGroup>();

        public event SelectionChangedEventHandler SelectedTabChanged;

        RibbonTabItem selectedTab;
        public RibbonTabItem SelectedTabItem
        {
            get => selectedTab;
            set
            {
                if (selectedTab == value) return;
                var old = selectedTab;
                selectedTab = value;
                if (old != null) old.IsSelected = false;
                if (value != null) value.IsSelected = true;
                SelectedTabChanged?.Invoke(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent,
                    old == null ? new object[0] : new object[] { old }, value == null ? new object[0] : new object[] { value }));
            }
        }
    }

    public partial class RibbonTabItem
    {
        public static readonly RoutedEvent SelectedEvent = EventManager.RegisterRoutedEvent("Selected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RibbonTabItem));

        bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value) return;
                isSelected = value;
                if (value) RaiseEvent(new RoutedEventArgs(SelectedEvent, this));
            }
        }

        public RibbonContextualTabGroup Group { get; set; }
    }

    public partial class DropDownButton
    {
        public object LargeIcon { get; set; }
    }

    public partial class RibbonContextualTabGroup : Control
    {
        public object Header { get; set; }
    }

    public partial class SeparatorTabItem : TabItem { }

    public partial class Gallery : ListBox
    {
        public ObservableCollection<GalleryGroupFilter> Filters { get; } = new ObservableCollection<GalleryGroupFilter>();
    }

    public partial class GalleryGroupFilter : DependencyObject
    {
        public string Title { get; set; }
    }

    public partial class InRibbonGallery : ListBox { }

    public partial class TextBox : System.Windows.Controls.TextBox
    {
        public object Header { get; set; }
    }

    public partial class RadioButton : System.Windows.Controls.RadioButton
    {
        public object Header { get => Content; set => Content = value; }
    }

    public partial class StatusBarItem : System.Windows.Controls.Primitives.StatusBarItem { }
}
