/*
 * Code-behind for a user control whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenlerenExpress
{
    /// <summary>
    /// CtrGridContent.xaml 的交互逻辑
    /// </summary>
    public partial class CtrGridContent : UserControl
    {
        public CtrGridContent()
        {
            InitializeComponent();
        }
    }
}
