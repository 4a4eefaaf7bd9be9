/*
 * User control whose constructor loads its XAML layout, then paints the content box and header
 * with brushes built from theme colours in Config.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Markup;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Query
{
    /// <summary>
    /// CtrLCID.xaml 的交互逻辑
    /// </summary>
    public partial class CtrLCID : UserControl
    {
        public CtrLCID()
        {
            // Must run before the brush assignments, because txtContent and tbHead are only
            // created here and would still be null otherwise.
            this.InitializeComponent();
            //颜色配置
            this.txtContent.Background = new SolidColorBrush(Config.Theme.General_Background);
            this.txtContent.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            // The header uses its own theme colour pair, separate from the general colours of the
            // content box.
            this.tbHead.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            this.tbHead.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
        }


    }
}
