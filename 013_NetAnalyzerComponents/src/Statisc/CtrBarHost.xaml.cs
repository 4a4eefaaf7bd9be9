/*
 * Shows statistics items as a LiveCharts column chart with two series, byte size and packet count,
 * each on its own Y axis and with one label per item. LoadChart rebuilds the labels, formatters
 * and series, then rebinds the control to itself.
 */
using LiveCharts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NetAnalyzer.Core;
using Color = System.Windows.Media.Color;

namespace NetAnalyzer.Components.Statisc
{
    /// <summary>
    /// CtrBarHost.xaml 的交互逻辑
    /// </summary>
    public partial class CtrBarHost : UserControl
    {
        public SeriesCollection SeriesCollection { get; set; } = new SeriesCollection();

        public CtrBarHost()
        {
            InitializeComponent();
        }

        public void LoadChart(List<StatisticsItem> list)
        {
            Labels = new List<string>();
            SeriesCollection.Clear();

            // Sizes are shown in KB with two decimals, so 2048 becomes "2.00KB".
            SizeFormatter = value => (value / 1024).ToString("f2") + "KB";
            CountFormatter = value => value.ToString() + "个";
            // ScalesYAt picks the Y axis by index: sizes use axis 0 and counts use axis 1, so the
            // two magnitudes don't share a scale.
            var cs = new LiveCharts.Wpf.ColumnSeries
            {
                ScalesYAt = 0,
                Title = "数据量",
                Fill = new SolidColorBrush(Colors.Green),
                Stroke = new SolidColorBrush(Colors.Green),
            };

            var csValues = new ChartValues<double>();

            var ct = new LiveCharts.Wpf.ColumnSeries
            {
                ScalesYAt = 1,
                Title = "数据包",
                Fill = new SolidColorBrush(Colors.DeepSkyBlue),
                Stroke = new SolidColorBrush(Colors.DeepSkyBlue),
            };
            var ctValues = new ChartValues<int>();

            // Labels and both value lists are filled in one pass, so index i refers to the same
            // item in all three.
            foreach (var item in list)
            {
                Labels.Add(item.name);

                csValues.Add(item.Size);
                ctValues.Add(item.Count);
            }

            cs.Values = csValues;
            ct.Values = ctValues;
            SeriesCollection.Add(cs);
            SeriesCollection.Add(ct);
            // Labels and the formatters are plain properties with no change notification. Clearing
            // and resetting the context makes the bindings read the new objects.
            this.DataContext = null;
            this.DataContext = this;
        }

        public List<string> Labels { get; set; }
        public Func<double, string> SizeFormatter { get; set; }
        public Func<int, string> CountFormatter { get; set; }
    }
}
