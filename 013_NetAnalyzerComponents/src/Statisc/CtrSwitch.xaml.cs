using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Components.Statisc
{
    /// <summary>
    /// Interaction logic for CtrSwitch.xaml
    /// </summary>
    public partial class CtrSwitch : UserControl
    {
        /// <summary>
        /// Only loads its layout.
        /// </summary>
        public CtrSwitch()
        {
            InitializeComponent();
        }



    }
}
