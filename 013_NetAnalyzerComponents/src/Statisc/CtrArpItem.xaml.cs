/*
 * One node of the ARP ring built by CtrArpHost. It holds its host's packet data, or null for a
 * placeholder, plus the positions the ring computes for it.
 */
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NetAnalyzer.Components.Statisc
{
    /// <summary>
    /// CtrArpItem.xaml 的交互逻辑
    /// </summary>
    public partial class CtrArpItem : UserControl
    {
        public PacketArpItem Arp { get; set; }
        private double _rad = 0;
        public CtrArpItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the text block directly, with no separate backing field.
        /// </summary>
        public string Address
        {
            get
            {
                return txtAddress.Text;
            }
            set
            {
                txtAddress.Text = value;
            }
        }

        /// <summary>
        /// Outer and inner arrow endpoints in canvas coordinates, set by CtrArpHost.LoadHostMap.
        /// </summary>
        public Point CurrPoint { get; set; }
        public Point ArrTargPoint { get; set; }

        /// <summary>
        /// The node's angle on the ring in degrees, 0 for the first node.
        /// </summary>
        public double Rad
        {
            get
            {
                return _rad;
            }
            set
            {
                _rad = value;
            }
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
        }
    }
}
