/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;
using static NetAnalyzer.Unitls.Config;

namespace NetAnalyzer.DataTrace
{
	public partial class WatchItem : UserControl
	{
		public WatchItem()
		{
			this.InitializeComponent();
		}
	}
}
