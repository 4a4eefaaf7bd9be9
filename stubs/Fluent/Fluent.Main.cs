// Stand-in for Fluent.Ribbon (assembly Fluent): members the main program 011 (NetAnalyzer) uses
// that the other Fluent.*.cs files lack, on plain WPF controls. A tab is selected by clicking its
// header, setting its IsSelected or SelectedTabItem; the ribbon then raises SelectedTabChanged.
// A tab whose Group is a contextual group follows that group's Visibility.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Fluent
{
    public partial class Ribbon
    {
        public ObservableCollection<RibbonContextualTabGroup> ContextualGroups { get; } = new ObservableCollection<RibbonContextualTabGroup>();

        public event SelectionChangedEventHandler SelectedTabChanged;

        RibbonTabItem selectedTab;
        /// <summary>The selected tab; it stays so while the backstage is shown.</summary>
        public RibbonTabItem SelectedTabItem
        {
            get => selectedTab;
            set => strip.SelectedItem = value;
        }

        RibbonTabItem FirstVisibleTab => Tabs.FirstOrDefault(t => t.Visibility == Visibility.Visible);

        // A selected tab that is hidden hands the selection to the first visible tab.
        internal void OnTabHidden(RibbonTabItem tab) { if (strip.SelectedItem == tab) strip.SelectedItem = FirstVisibleTab; }

        void OnStripSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selectors inside the tabs and the backstage raise SelectionChanged through here too.
            if (e.OriginalSource != strip) return;
            if (!(strip.SelectedItem is RibbonTabItem tab) || tab == selectedTab) return;
            var old = selectedTab;
            selectedTab = tab;
            SelectedTabChanged?.Invoke(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent,
                old == null ? new object[0] : new object[] { old }, new object[] { tab }));
        }

        internal bool MenuShown => strip.SelectedItem == menuHeader;

        /// <summary>Backstage.IsOpen: shows the backstage, or goes back from it to the selected tab.</summary>
        internal void ShowMenu(bool open)
        {
            if (open) strip.SelectedItem = menuHeader;
            else if (strip.SelectedItem == menuHeader)
                strip.SelectedItem = Tabs.Contains(selectedTab) && selectedTab.Visibility == Visibility.Visible ? selectedTab : FirstVisibleTab;
        }
    }

    public partial class RibbonTabItem
    {
        RibbonContextualTabGroup group;
        /// <summary>The contextual group whose Visibility this tab takes.</summary>
        public RibbonContextualTabGroup Group
        {
            get => group;
            set
            {
                group?.tabs.Remove(this);
                group = value;
                if (value == null) return;
                value.tabs.Add(this);
                Visibility = value.Visibility;
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The tab's logical parent is the ribbon's header strip, whose parent is the ribbon.
            if (e.Property == VisibilityProperty && Visibility != Visibility.Visible)
                ((Parent as FrameworkElement)?.Parent as Ribbon)?.OnTabHidden(this);
        }
    }

    public partial class DropDownButton
    {
        public object LargeIcon { get; set; }
    }

    public partial class RibbonContextualTabGroup : Control
    {
        public object Header { get; set; }

        internal readonly List<RibbonTabItem> tabs = new List<RibbonTabItem>();

        // The tabs whose Group is this one are shown and hidden with it.
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VisibilityProperty) foreach (var t in tabs) t.Visibility = Visibility;
        }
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
