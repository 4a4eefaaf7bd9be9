/*
 * Renders watch output into the rich text box txtContent. LoadWatch replaces the document, then
 * passes each child of the given trace node whose Tag is a MangoScriptLib.Node to displayNode. For
 * each such node, displayNode appends three blocks: a bold heading with a left border showing the
 * name and page name, an italic line with the node's code, and a two-column table. The table has a
 * header row and one row per entry in FunctionList, showing the entry's code and value. The
 * context-menu copy handler copies from the rendered content.
 */
#pragma warning disable 1591

using System.Windows.Media;

namespace FenlerenExpress {
    
    
    /// <summary>
    /// WatchEditer
    /// </summary>
    public partial class WatchEditer : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// 监视窗
        /// </summary>
        public WatchEditer() {
            InitializeComponent();
            txtContent.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            txtContent.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
        }


        public void LoadWatch(MangoScriptLib.TraceNode t) {
            // A null node leaves the previous document on screen. Otherwise the old content is
            // discarded before rendering, even when no child carries a Node.
            if(t == null)
                return;
            txtContent.Document = new System.Windows.Documents.FlowDocument();
            foreach (MangoScriptLib.TraceNode item in t.SubNodes) {
                // Children whose Tag is not a Node are skipped without leaving any gap.
                MangoScriptLib.Node node = item.Tag as MangoScriptLib.Node;
                if(node != null)
                    displayNode(node);
            }
        }

        /// <summary>
        /// The blocks are appended only at the end, in the order heading, code, table, so nodes
        /// appear from top to bottom in SubNodes order.
        /// </summary>
        private void displayNode(MangoScriptLib.Node n) {

            System.Windows.Documents.Paragraph nameLine = new System.Windows.Documents.Paragraph();//行名称
            // The 40-unit top margin separates each node's group of blocks from the one above, and
            // the 5-unit left border marks the heading.
            nameLine.Margin = new System.Windows.Thickness(10, 40, 0, 0);
            nameLine.BorderBrush = System.Windows.Media.Brushes.BlueViolet;
            nameLine.BorderThickness = new System.Windows.Thickness(5, 0, 0, 0);
            nameLine.FontWeight = System.Windows.FontWeights.Bold;
            nameLine.Inlines.Add("  " + n.Name + "  (" + n.PageName + ")");

            System.Windows.Documents.Paragraph codeLine = new System.Windows.Documents.Paragraph();
            codeLine.Margin = new System.Windows.Thickness(10, 10, 0, 0);
            codeLine.FontStyle = System.Windows.FontStyles.Italic;
            codeLine.Inlines.Add("  " + n.Code);

            System.Windows.Documents.Table table = new System.Windows.Documents.Table();
            table.CellSpacing = 0.0;
            table.Margin = new System.Windows.Thickness(10, 0, 0, 0);
            //列定义
            System.Windows.Documents.TableColumn c1 = new System.Windows.Documents.TableColumn();
            System.Windows.Documents.TableColumn c2 = new System.Windows.Documents.TableColumn();
            // Fixed widths of 130 and 300 make every node's table share the same column layout.
            c1.Width = new System.Windows.GridLength(130);
            c2.Width = new System.Windows.GridLength(300);

            table.Columns.Add(c1);
            table.Columns.Add(c2);

            //行定义 标题
            System.Windows.Documents.TableRowGroup trGroup = new System.Windows.Documents.TableRowGroup();
            System.Windows.Documents.Paragraph pc2 = new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run("函数"));
            pc2.TextAlignment = System.Windows.TextAlignment.Center;
            pc2.Margin = new System.Windows.Thickness(2);
            System.Windows.Documents.Paragraph pc3 = new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run("值")) {
                TextAlignment = System.Windows.TextAlignment.Center,
                Margin = new System.Windows.Thickness(2)
            };
            // The header cells split their shared edge: the left cell's right 0.5 plus the right
            // cell's left 0.5 give 1, matching the 1-unit outer edges.
            System.Windows.Documents.TableCell tc2 = new System.Windows.Documents.TableCell(pc2) {
                BorderBrush = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.BorderColor),
                BorderThickness = new System.Windows.Thickness(1, 0, 0.5, 0),
                Background = System.Windows.Media.Brushes.DimGray,
                Foreground = System.Windows.Media.Brushes.Orange
            };
            System.Windows.Documents.TableCell tc3 = new System.Windows.Documents.TableCell(pc3) {
                BorderBrush = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.BorderColor),
                BorderThickness = new System.Windows.Thickness(0.5, 0, 1, 0),
                Background = System.Windows.Media.Brushes.DimGray,
                Foreground = System.Windows.Media.Brushes.Orange
            };
            System.Windows.Documents.TableRow trGroupRow = new System.Windows.Documents.TableRow();
            trGroupRow.Cells.Add(tc2);
            trGroupRow.Cells.Add(tc3);
            trGroup.Rows.Add(trGroupRow);

            //行定义  函数
            foreach (MangoScriptLib.Function item in n.FunctionList) {
                System.Windows.Documents.TableRow tr = new System.Windows.Documents.TableRow();
                System.Windows.Documents.Paragraph p1 = new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run(item.Code)) {
                    TextAlignment = System.Windows.TextAlignment.Center,
                    Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround),
                    Margin = new System.Windows.Thickness(2, 0, 1, 2)
                };
                System.Windows.Documents.Paragraph p3 = new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run(item.Value));
                p3.TextAlignment = System.Windows.TextAlignment.Center;
                p3.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
                p3.Margin = new System.Windows.Thickness(1, 0, 2, 2);
                System.Windows.Documents.TableCell tc1 = new System.Windows.Documents.TableCell(p1) {
                    BorderBrush = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.BorderColor),
                    BorderThickness = new System.Windows.Thickness(2, 0, 1, 2)
                };
                System.Windows.Documents.TableCell tc = new System.Windows.Documents.TableCell(p3) {
                    BorderBrush = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.BorderColor),
                    BorderThickness = new System.Windows.Thickness(1, 0, 2, 2)
                };
                tr.Cells.Add(tc1);
                tr.Cells.Add(tc);
                trGroup.Rows.Add(tr);
            }
            table.RowGroups.Add(trGroup);

            txtContent.Document.Blocks.Add(nameLine);
            txtContent.Document.Blocks.Add(codeLine);
            txtContent.Document.Blocks.Add(table);
        }

        #region 事件

        private void MeunHexCopy_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Copies whatever is selected in the rich text box through its own Copy method.
            txtContent.Copy();
        }

        private void MeunHexAsTestData_Click(object sender, System.Windows.RoutedEventArgs e) {
        }


        #endregion
    }
}

#pragma warning restore 1591
