/*
 * Hosts a hex view (hexCore) over the byte array in Data and mirrors its selection as a
 * start/length readout in txtCvrt. The selection handler is attached in Loaded, so selection
 * changes before the control loads are not reported. Each reported change reloads Data into
 * hexCore and then reads the selection back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NetAnalyzer.Unitls;
using MangoScriptLib;

namespace NetAnalyzer.DataTrace
{
    /// <summary>
    /// HexTraceEditor.xaml 的交互逻辑
    /// </summary>
    public partial class HexTraceEditor : UserControl
    {

        public HexTraceEditor()
        {
            InitializeComponent();

            txtCvrt.Background = new SolidColorBrush(Config.Theme.General_Background);
            txtCvrt.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
        }

        private byte[] data;

        /// <summary>
        /// Setting Data only stores the array; it reaches hexCore on the next selection change.
        /// </summary>
        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }


        int selectionstart = 0, selectionsLength = 0;

        private void hexCore_SelectionChanged(object sender, EventArgs e)
        {
            RefreshSelect();
        }

        private void RefreshSelect()
        {
            if (Data != null)
            {
                // This is skipped when Data is null, leaving whatever hexCore already shows.
                hexCore.LoadData(Data);
            }
            selectionstart = hexCore.SelectionStart;
            selectionsLength = hexCore.SelectionLength;
            // For example, a start of 16 and a length of 4 produce "Start: 16, Length:4".
            txtCvrt.Text = "Start: " + selectionstart.ToString() + ", Length:" + selectionsLength.ToString() + "";
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.hexCore.SelectionChanged += new EventHandler(this.hexCore_SelectionChanged);
        }
    }
}
