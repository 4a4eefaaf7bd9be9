// Stand-in for AvalonDock (assembly Xceed.Wpf.AvalonDock), which is not served here.
// Each part that uses the docking layout adds the members it calls, on plain WPF controls: the
// layout is fixed (no dragging or floating), a LayoutPanel is a Grid (DockWidth/DockHeight size
// its cells), each pane is a TabControl of its contents (document tabs have a close button),
// anchorables are never hidden, and the themes change nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml.Linq;
using Xceed.Wpf.AvalonDock.Layout;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock.Layout")]

namespace Xceed.Wpf.AvalonDock
{
    [ContentProperty("Layout")]
    public class DockingManager : ContentControl
    {
        LayoutRoot layout;
        /// <summary>
        /// Builds plain controls once, when Layout is set. Tabs added to a pane's Children still
        /// show, but unlike AvalonDock, panels or panes added to the tree later do not.
        /// </summary>
        public LayoutRoot Layout { get => layout; set { layout = value; Content = View(value.RootPanel); } }
        /// <summary>
        /// The theme is only stored; unlike AvalonDock, assigning one changes no styling.
        /// </summary>
        public Themes.Theme Theme { get; set; }

        static FrameworkElement View(LayoutElement e)
        {
            if (e is LayoutPanel panel)
            {
                var grid = new Grid();
                foreach (var child in panel.Children)
                {
                    var view = View(child);
                    if (panel.Orientation == Orientation.Horizontal)
                    {
                        Grid.SetColumn(view, grid.ColumnDefinitions.Count);
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = child.DockWidth });
                    }
                    else
                    {
                        Grid.SetRow(view, grid.RowDefinitions.Count);
                        grid.RowDefinitions.Add(new RowDefinition { Height = child.DockHeight });
                    }
                    grid.Children.Add(view);
                }
                return grid;
            }
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetBinding(ContentPresenter.ContentProperty, new Binding("Content"));
            var tabs = new TabControl { ItemsSource = ((ILayoutContainer)e).Children, ContentTemplate = new DataTemplate { VisualTree = content } };
            tabs.SetBinding(Selector.SelectedItemProperty, new Binding("SelectedContent") { Source = e, Mode = BindingMode.TwoWay });
            var header = new FrameworkElementFactory(typeof(StackPanel));
            header.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var title = new FrameworkElementFactory(typeof(TextBlock));
            title.SetBinding(TextBlock.TextProperty, new Binding("Title"));
            header.AppendChild(title);
            if (e is LayoutDocumentPane)
            {
                var close = new FrameworkElementFactory(typeof(Button));
                close.SetValue(ContentControl.ContentProperty, "×");
                close.SetValue(Control.BorderThicknessProperty, new Thickness(0));
                close.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, a) => ((LayoutContent)((FrameworkElement)s).DataContext).Close()));
                header.AppendChild(close);
            }
            tabs.ItemTemplate = new DataTemplate { VisualTree = header };
            return tabs;
        }
    }
}

namespace Xceed.Wpf.AvalonDock.Themes
{
    public class Theme { }
    public class MetroTheme : Theme { }
    public class MetroThemeDark : Theme { }
}

namespace Xceed.Wpf.AvalonDock.Layout
{
    public interface ILayoutElement { }

    public interface ILayoutContainer : ILayoutElement
    {
        IEnumerable<ILayoutElement> Children { get; }
    }

    public static class LayoutExtensions
    {
        public static IEnumerable<ILayoutElement> Descendents(this ILayoutElement element) =>
            element is ILayoutContainer c ? c.Children.SelectMany(e => new[] { e }.Concat(e.Descendents())) : Enumerable.Empty<ILayoutElement>();
    }

    public abstract class LayoutElement : ILayoutElement, INotifyPropertyChanged
    {
        internal ILayoutElement Parent;
        public GridLength DockWidth { get; set; } = new GridLength(1, GridUnitType.Star);
        public GridLength DockHeight { get; set; } = new GridLength(1, GridUnitType.Star);
        public event PropertyChangedEventHandler PropertyChanged;
        protected void Notify(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    [ContentProperty("RootPanel")]
    public class LayoutRoot : LayoutElement, ILayoutContainer
    {
        public LayoutPanel RootPanel { get; set; }
        IEnumerable<ILayoutElement> ILayoutContainer.Children => new[] { RootPanel };
    }

    [ContentProperty("Children")]
    public abstract class LayoutGroup<T> : LayoutElement, ILayoutContainer where T : LayoutElement
    {
        protected LayoutGroup()
        {
            Children.CollectionChanged += (s, e) => { foreach (T c in e.NewItems ?? new T[0]) c.Parent = this; };
        }
        public ObservableCollection<T> Children { get; } = new ObservableCollection<T>();
        IEnumerable<ILayoutElement> ILayoutContainer.Children => Children;
    }

    public class LayoutPanel : LayoutGroup<LayoutElement>
    {
        public Orientation Orientation { get; set; }
    }

    public class LayoutAnchorablePaneGroup : LayoutPanel { }

    internal interface ILayoutPane
    {
        void Select(LayoutContent content);
        void Remove(LayoutContent content);
    }

    /// <summary>The selected content of a pane is its shown tab.</summary>
    public abstract class LayoutPane<T> : LayoutGroup<T>, ILayoutPane where T : LayoutContent
    {
        T selected;
        public T SelectedContent
        {
            get => selected;
            set
            {
                if (selected == value) return;
                var old = selected;
                selected = value;
                if (old != null) old.IsSelected = false;
                if (value != null) value.IsSelected = true;
                Notify(nameof(SelectedContent));
            }
        }
        public int SelectedContentIndex
        {
            get => Children.IndexOf(selected);
            set => SelectedContent = value >= 0 && value < Children.Count ? Children[value] : null;
        }
        void ILayoutPane.Select(LayoutContent content) => SelectedContent = (T)content;
        void ILayoutPane.Remove(LayoutContent content)
        {
            Children.Remove((T)content);
            if (selected == content) SelectedContent = Children.LastOrDefault();
        }
    }

    public class LayoutAnchorablePane : LayoutPane<LayoutAnchorable> { }

    public class LayoutDocumentPane : LayoutPane<LayoutContent> { }

    /// <summary>A content is active while it is its pane's shown tab.</summary>
    [ContentProperty("Content")]
    public abstract class LayoutContent : LayoutElement
    {
        string title;
        bool isSelected, isActive;
        public string Title { get => title; set { title = value; Notify(nameof(Title)); } }
        public object Content { get; set; }
        public string ContentId { get; set; }
        public object ToolTip { get; set; }
        public ImageSource IconSource { get; set; }
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value) return;
                isSelected = value;
                if (value) (Parent as ILayoutPane)?.Select(this);
                IsActive = value;
            }
        }
        public bool IsActive
        {
            get => isActive;
            set
            {
                if (isActive == value) return;
                isActive = value;
                IsActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public event EventHandler IsActiveChanged;
        public event EventHandler<CancelEventArgs> Closing;

        public void Close()
        {
            var e = new CancelEventArgs();
            Closing?.Invoke(this, e);
            if (!e.Cancel) (Parent as ILayoutPane)?.Remove(this);
        }
    }

    public class LayoutDocument : LayoutContent { }

    public class LayoutAnchorable : LayoutContent
    {
        /// <summary>
        /// These are fixed in this stub, whereas in AvalonDock hiding an anchorable makes IsHidden
        /// true and IsVisible false.
        /// </summary>
        public bool IsHidden => false;
        public bool IsVisible => true;
        public void Show() => IsSelected = true;
    }
}

namespace Xceed.Wpf.AvalonDock.Layout.Serialization
{
    /// <summary>
    /// The stand-in's layout is fixed, so what a layout holds is the shown tab of each anchorable
    /// pane: it is written as the ContentIds of the selected anchorables and selected again on reading.
    /// </summary>
    public class XmlLayoutSerializer
    {
        readonly DockingManager manager;
        public XmlLayoutSerializer(DockingManager manager) { this.manager = manager; }
        IEnumerable<LayoutAnchorable> Anchorables => manager.Layout.Descendents().OfType<LayoutAnchorable>();

        /// <summary>
        /// Writes only the ContentIds of the selected anchorables, not the full layout XML that
        /// AvalonDock saves, so files from either cannot be exchanged.
        /// </summary>
        public void Serialize(Stream stream) =>
            new XElement("Layout", Anchorables.Where(a => a.IsSelected).Select(a => new XElement("Selected", a.ContentId))).Save(stream);

        public void Deserialize(Stream stream)
        {
            var ids = XElement.Load(stream).Elements("Selected").Select(e => e.Value).ToList();
            // Only reselects the anchorables whose ContentId was saved; AvalonDock would replace
            // the whole layout.
            foreach (var a in Anchorables.Where(a => ids.Contains(a.ContentId))) a.IsSelected = true;
        }
    }
}
