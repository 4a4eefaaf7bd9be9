/*
 * User control that keeps HexLine controls in Items, each inserted at its line's Index, along with
 * a byte array for its data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

namespace NetAnalyzer.Unitls.Hex
{
    /// <summary>
    /// HexPanel.xaml 的交互逻辑
    /// </summary>
    public partial class HexPanel : UserControl
    {
        public List<HexLine> Items = new List<HexLine>();
        public HexPanel()
        {
            InitializeComponent();
        }

        public byte[] Data { get; set; }

        public void Add(HexLine line)
        {
            // Index must lie between 0 and Items.Count, or Insert throws
            // ArgumentOutOfRangeException.
            this.Items.Insert(line.Index, line);
        }

        public void Merg(HexLine line)
        {

        }
    }
}
