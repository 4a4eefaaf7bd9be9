/*
 * Code-behind for one ping-reply row; its constructor only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace NetAnalyzer.Ping
{
    /// <summary>
    /// ItemPing.xaml 的交互逻辑：一条Ping回复（图标、往返时间条、时间、信息）
    /// </summary>
    public partial class ItemPing : UserControl
    {
        public ItemPing()
        {
            InitializeComponent();
        }
    }
}
