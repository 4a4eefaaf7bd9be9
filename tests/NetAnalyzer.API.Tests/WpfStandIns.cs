// Test-only stand-ins for the WPF and Fluent types that 012's sources name (Mono has no WPF):
// just enough to compile ExBase, IPlugins and ExtensionHost; the test leaves every host null.
using System.Collections.Generic;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapSource { }
}

namespace System.Windows.Controls
{
    public class ItemsControl
    {
        public List<object> Items { get; } = new List<object>();
        public bool HasItems => Items.Count > 0;
        public Visibility Visibility { get; set; }
    }
    public class ContextMenu : ItemsControl { }
    public class MenuItem { }
    public class RichTextBox { }
}

namespace Fluent
{
    public class Button { }
    public class RibbonGroupBox : System.Windows.Controls.ItemsControl { }
    public class DropDownButton : System.Windows.Controls.ItemsControl { }
    public class RibbonTabItem { public List<RibbonGroupBox> Groups { get; } = new List<RibbonGroupBox>(); }
    public class Ribbon { public List<RibbonTabItem> Tabs { get; } = new List<RibbonTabItem>(); }
}
