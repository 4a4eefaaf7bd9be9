/*
 * User control for one line of a hex editor; it holds the line's bytes, its position and its
 * HexPanel host.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace NetAnalyzer.Unitls.Hex
{
    /// <summary>
    /// HexLine.xaml 的交互逻辑
    /// </summary>
    public partial class HexLine : UserControl
    {
        public HexLine()
        {
            InitializeComponent();
        }

        private void TxtHex_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // host must be set beforehand; the new line keeps Index 0 and has no host, so the
                // panel inserts it at the front of its list.
                this.host.Add(new HexLine());
            }
            else if (e.Key == Key.Back)
            {
            }
            else if (e.Key == Key.Delete)
            {

            }

        }
        public HexPanel host { get; set; }
        public List<byte> Data { get; set; } = new List<byte>();
        public int Index { get; set; }
    }
}
