/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;
using NetAnalyzer.DataTrace;
using ICSharpCode.AvalonEdit.CodeCompletion;

namespace NetAnalyzer.DataTrace
{
	public partial class MsCompletionItemTip : UserControl
	{
		public MsCompletionItemTip()
		{
			this.InitializeComponent();
		}
	}
}
