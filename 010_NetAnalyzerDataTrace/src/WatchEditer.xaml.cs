/*
 * Shows the watch results of one trace node in a rich text box. LoadWatch clears the document and
 * hands each child whose Tag is a Node to LoadNode. LoadNode appends three blocks for it: a bold
 * title, an italic code line, and a two-column table of each function's code and value. Colors are
 * read from Config.Theme, so the theme must be set before this control is built. Children whose
 * Tag is not a Node are skipped without notice.
 */
using MangoScriptLib;
using NetAnalyzer.Unitls;
using NetAnalyzer.Unitls.reflect;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Xceed.Wpf.AvalonDock.Layout;

namespace NetAnalyzer.DataTrace
{
    /// <summary>
    /// WatchEditer.xaml 的交互逻辑
    /// </summary>
    public partial class WatchEditer : UserControl
    {
        /// <summary>
        /// The rich text box takes the theme's general colors, while table cells set their own
        /// borders and header fills in LoadNode.
        /// </summary>
        public WatchEditer()
        {
            InitializeComponent();
            txtContent.Background = new SolidColorBrush(Config.Theme.General_Background);
            txtContent.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
        }




        /// <summary>
        /// 加载节点值
        /// </summary>
        /// <param name="t"></param>
        public void LoadWatch(TraceNode t)
        {
            // A null node leaves the earlier content on screen, because the document is only
            // replaced after this check.
            if (t == null)
                return;

            //清空富文本内容
            this.txtContent.Document = new FlowDocument();

            // Only direct children are rendered, in SubNodes order; deeper descendants are not
            // visited here.
            foreach (TraceNode n in t.SubNodes)
            {
                Node node = n.Tag as Node;
                if (node != null)
                {
                    LoadNode(node);
                }
            }
        }





        public static Uri IconRight = new Uri(@"pack://application:,,,/img/success.png", UriKind.Absolute);
        public static Uri IconWaring = new Uri(@"pack://application:,,,/img/attention.png", UriKind.Absolute);
        public static Uri IconError = new Uri(@"pack://application:,,,/img/error.png", UriKind.Absolute);

        /// <summary>
        /// Appends title, code and table in that order, so each node reads as a header above its
        /// values, and several calls stack one section below another.
        /// </summary>
        void LoadNode(Node node)
        {
            Paragraph p = new Paragraph();
            // The top margin of 20 separates this node's title from the previous node's table.
            p.Margin = new Thickness(5, 20, 0, 0);
            p.BorderBrush = Brushes.SkyBlue;
            p.BorderThickness = new Thickness(4, 0, 0, 0);
            p.FontWeight = FontWeights.Bold;
            p.Inlines.Add("▎" + node.Name);


            Paragraph p2 = new Paragraph();
            p2.Margin = new Thickness(10, 0, 0, 10);
            p2.FontStyle = FontStyles.Italic;
            p2.Inlines.Add("▎" + node.Code);


            Table tab = new Table();
            tab.CellSpacing = 0;
            tab.Margin = new Thickness(10, 0, 0, 0);
            // Widths are fixed at 130 for the variable column and 300 for the value column, so
            // longer text wraps inside the cells.
            TableColumn tc = new TableColumn() { Width = new GridLength(130) };
            TableColumn tc2 = new TableColumn() { Width = new GridLength(300) };
            tab.Columns.Add(tc);
            tab.Columns.Add(tc2);
            TableRowGroup trg = new TableRowGroup();

            //设置列头颜色
            Paragraph p3 = new Paragraph(new Run("变量"));
            p3.TextAlignment = TextAlignment.Center;
            p3.Margin = new Thickness(2);
            Paragraph p4 = new Paragraph(new Run("属性")) { TextAlignment = TextAlignment.Center, Margin = new Thickness(2) };

            // Header cells get white text on a slate blue fill, which sets them apart from the
            // data rows added below.
            TableCell tc11 = new TableCell(p3)
            {
                BorderBrush = new SolidColorBrush(Config.Theme.BorderColor),
                BorderThickness = new Thickness(0.5),
                Background = Brushes.MediumSlateBlue,
                Foreground = Brushes.White
            };
            TableCell tc12 = new TableCell(p4) { BorderBrush = new SolidColorBrush(Config.Theme.BorderColor), BorderThickness = new Thickness(0.5), Background = Brushes.MediumSlateBlue, Foreground = Brushes.White };
            TableRow tr1 = new TableRow();
            tr1.Cells.Add(tc11);
            tr1.Cells.Add(tc12);

            trg.Rows.Add(tr1);

            // Adds one row per function, with Code on the left in the header color and Value on
            // the right. An empty FunctionList leaves a table with only the header row.
            foreach (Function f in node.FunctionList)
            {
                TableRow tr = new TableRow();

                Paragraph p5 = new Paragraph(new Run(f.Code));
                p5.TextAlignment = TextAlignment.Center;
                p5.FontWeight = FontWeights.Bold;
                p5.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
                p5.Margin = new Thickness(2);
                Paragraph p6 = new Paragraph(new Run(f.Value)) { TextAlignment = TextAlignment.Center, Margin = new Thickness(2) };

                TableCell tc13 = new TableCell(p5) { BorderBrush = new SolidColorBrush(Config.Theme.BorderColor), BorderThickness = new Thickness(0.5) };
                TableCell tc14 = new TableCell(p6) { BorderBrush = new SolidColorBrush(Config.Theme.BorderColor), BorderThickness = new Thickness(0.5) };
                tr.Cells.Add(tc13);
                tr.Cells.Add(tc14);

                trg.Rows.Add(tr);
            }



            tab.RowGroups.Add(trg);

            this.txtContent.Document.Blocks.Add(p);
            this.txtContent.Document.Blocks.Add(p2);
            this.txtContent.Document.Blocks.Add(tab);
        }






    }
}
