/*
 * Code-behind for a user control that loads its XAML layout and then fills its background with the
 * theme's general background color.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static NetAnalyzer.Unitls.Config;

namespace NetAnalyzer.DataTrace
{
	public partial class CtrMainPage : UserControl
	{
		public CtrMainPage()
		{
			this.InitializeComponent();
			base.Background = new SolidColorBrush(Theme.General_Background);
		}
	}
}
