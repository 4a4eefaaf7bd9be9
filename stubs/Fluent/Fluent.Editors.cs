// Stand-in for Fluent.Ribbon (assembly Fluent): what the MangoScript editors (parts 007, 008, 010)
// use that the other Fluent stand-in files lack, on plain WPF controls: a ribbon check box is a
// CheckBox, and a backstage keeps its header.
namespace Fluent
{
    public partial class CheckBox : System.Windows.Controls.CheckBox { }

    public partial class Backstage
    {
        public object Header { get; set; }
    }
}
