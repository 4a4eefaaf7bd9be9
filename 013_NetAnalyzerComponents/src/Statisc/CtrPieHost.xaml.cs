/*
 * Shows each statistics item as one slice of a LiveCharts pie chart, sized by its byte count and
 * labelled in KB.
 */
using LiveCharts;
using NetAnalyzer.Core;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace NetAnalyzer.Components.Statisc
{
    /// <summary>
    /// CtrPieHost.xaml 的交互逻辑
    /// </summary>
    public partial class CtrPieHost : UserControl
    {
        public SeriesCollection SeriesCollection { get; set; } = new SeriesCollection();

        public CtrPieHost()
        {
            InitializeComponent();
            // Fixed palette of six slice colours.
            this.pieChart.SeriesColors = new LiveCharts.Wpf.ColorsCollection
            {
                Colors.Green,
                Colors.Blue,
                Colors.Orange,
                Colors.MediumOrchid,
                Colors.DarkMagenta,
                Colors.Red,
            };

        }

        Func<ChartPoint, string> lableFomatter;
        /// <summary>
        /// Each call empties the shared SeriesCollection and adds one single-value PieSeries per
        /// item, so only the latest list is shown. Labels divide Y by 1024 with two decimals, so
        /// 1536 gives "1.50KB".
        /// </summary>
        public void LoadChart(List<StatisticsItem> list)
        {
            lableFomatter = delegate(LiveCharts.ChartPoint value)
            {
               return (value.Y / 1024).ToString("f2") + "KB";
            };

            SeriesCollection.Clear();
            foreach (var item in list)
            {
                var ps = new LiveCharts.Wpf.PieSeries
                {
                    Title = item.name,
                    DataLabels = true,
                    LabelPoint=lableFomatter,
                };
                var pv = new ChartValues<double>();
                pv.Add(item.Size);
                ps.Values = pv;
                SeriesCollection.Add(ps);
            }

            this.DataContext = this;
        }
    }
}
