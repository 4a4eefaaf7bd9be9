// Stand-in for AvalonEdit (assembly ICSharpCode.AvalonEdit), which is not served here.
// Each part that uses the editor adds the members it calls, on plain WPF controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]
