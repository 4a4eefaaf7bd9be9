/*
 * Code-behind for a user control that loads its XAML layout, then colors its model-name text and
 * background from the theme.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static NetAnalyzer.Unitls.Config;

namespace NetAnalyzer.DataTrace
{

	public partial class CtrModelItem : UserControl
	{
		public CtrModelItem()
		{
			this.InitializeComponent();
			// txtModelName exists only after InitializeComponent has run, so theming must follow
			// it.
			this.txtModelName.Foreground = new SolidColorBrush(Theme.General_Foreground);
            base.Background = new SolidColorBrush(Theme.Header_BackGround);
		}
	}
}
