/*
 * Plots a single line chart from time-stamped samples, exposing the series, x labels and a y
 * formatter for the XAML bindings.
 */
using LiveCharts;
using LiveCharts.Wpf;
using NetAnalyzer.Core;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace NetAnalyzer.Components.Statisc
{
    /// <summary>
    /// Interaction logic for CtrStreamLine.xaml
    /// </summary>
    public partial class CtrStreamLine : UserControl
    {
        public CtrStreamLine()
        {
            InitializeComponent();
        }
        public SeriesCollection SeriesCollection { get; set; } = new SeriesCollection();

        public List<String> Labels { get; set; }
        public Func<Double, String> YFormatter { get; set; }

        /// <summary>
        /// Each sample adds a local-time label and a value. The y axis shows value/1024 with two
        /// decimals, so 2048 reads "2.00 KB". An empty list yields an empty series.
        /// </summary>
        public void LoadChart(List<PacketTimeItem> list )
        {
            this.Labels = new List<string>();
            this.YFormatter = value => (value / 1024).ToString("f2") + " KB";

            SeriesCollection.Clear();
            var s1 = new LineSeries();
            s1.Title = "数据量";
            s1.PointGeometry = DefaultGeometries.Circle;
            s1.PointGeometrySize = 4.0;
            var values1 = new ChartValues<Double>();
            foreach (var item in list)
            {
                this.Labels.Add(item.Time.ToLocalTime().ToString());
                values1.Add(item.Value);
            }
            s1.Values = values1;


            SeriesCollection.Add(s1);
            // Setting DataContext to null first makes the bindings re-read Labels and YFormatter,
            // which raise no change notification when they are replaced.
            this.DataContext = null;
            this.DataContext = this;
        }
    }
}
