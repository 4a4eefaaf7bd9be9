// Stand-in for AvalonDock (assembly Xceed.Wpf.AvalonDock), which is not served here.
// Each part that uses the docking layout adds the members it calls, on plain WPF controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock")]
