// Stand-in for Fluent.Ribbon (assembly Fluent), the classes part 013 (NetAnalyzer.Components) uses
// that Fluent.cs lacks, on plain WPF controls: a split button is a drop-down button whose header
// raises Click, a ribbon menu item is a MenuItem.
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Fluent
{
    public partial class SplitButton : DropDownButton
    {
        public static readonly RoutedEvent ClickEvent = ButtonBase.ClickEvent.AddOwner(typeof(SplitButton));
        public event RoutedEventHandler Click { add => AddHandler(ClickEvent, value); remove => RemoveHandler(ClickEvent, value); }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // With the drop-down open, the click was in it (one outside closes it first).
            if (!IsDropDownOpen)
                RaiseEvent(new RoutedEventArgs(ClickEvent, this));
        }
    }

    public partial class MenuItem : System.Windows.Controls.MenuItem { }
}
