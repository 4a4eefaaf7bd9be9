using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using MangoScriptLib;
using NetAnalyzer.Unitls;

namespace NetAnalyzer.Components.EvalRun
{
    /// <summary>
    /// 创建文档
    /// </summary>
    public class EvalDocumentBuilder
    {
        /// <summary>
        /// 相关宿主窗口
        /// </summary>
        public static Window Host { get; set; }

        /// <summary>
        /// 相关的文档
        /// </summary>
        public static FlowDocument Document { get; set; }

        /// <summary>
        /// 创建文档的运算区
        /// </summary>
        public static Paragraph ToDocumentRunPanel(Byte[] data)
        {
            Paragraph paragraph = new Paragraph();
            // Only the top border is 2 thick, which draws a gray separator line above each run
            // panel.
            paragraph.BorderThickness = new Thickness(0, 2, 0, 0);
            paragraph.BorderBrush = Brushes.Gray;
            paragraph.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
            paragraph.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);

            // The line breaks around the formatted data leave one blank line before it and two
            // after it, spacing it from the editor that follows in the same paragraph.
            String strData = NetAnalyzer.Unitls.FormatTools.RawDataFormat(data);
            Run run1 = new Run("\r\n" + strData + "\r\n\r\n");
            run1.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround);
            paragraph.Inlines.Add(run1);

            // 创建一个新的面板
            ICSharpCode.AvalonEdit.TextEditor editor = CreateEvalPanel(paragraph, data, run1);
            // The editor is added as an inline element, so it flows inside the paragraph right
            // after the data text.
            paragraph.Inlines.Add(editor);

            return paragraph;
        }

        /// <summary>
        ///  创建一个编辑面板
        /// </summary>
        private static ICSharpCode.AvalonEdit.TextEditor CreateEvalPanel(Paragraph p, Byte[] data, Run currRun)
        {
            ICSharpCode.AvalonEdit.TextEditor editor = new ICSharpCode.AvalonEdit.TextEditor();
            // A fixed 400 by 20 size with both scroll bars hidden keeps the editor a single-line
            // box embedded in the text.
            editor.Width = 400;
            editor.Height = 20;
            editor.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            editor.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            editor.IsReadOnly = false;

            return editor;
        }

        /// <summary>
        /// 执行结果
        /// </summary>
        public static Table DoResult(String rawData, EvalResultModel result)
        {
            Table table = new Table();
            table.FontSize = 12;
            table.Margin = new Thickness(0, 10, 0, 4);
            table.CellSpacing = 0;

            TableColumn column1 = new TableColumn();
            TableColumn column2 = new TableColumn();
            // Only the first column has a fixed width of 150; the second column takes the
            // remaining width.
            column1.Width = new GridLength(150);
            table.Columns.Add(column1);
            table.Columns.Add(column2);

            // 表格内容群
            TableRowGroup group = new TableRowGroup();

            // Header labels are "函数" for the function column and "值" for the value column, drawn
            // orange on dark slate gray.
            Paragraph p1 = new Paragraph(new Run("函数"))
            {
                TextAlignment = TextAlignment.Center,
                Margin = new Thickness(1, 4, 1, 1)
            };
            Paragraph p2 = new Paragraph(new Run("值"))
            {
                TextAlignment = TextAlignment.Center,
                Margin = new Thickness(1, 4, 1, 1)
            };
            TableCell cell1 = new TableCell(p1)
            {
                BorderBrush = new SolidColorBrush(Config.Theme.BorderColor),
                BorderThickness = new Thickness(0.5, 0, 0.5, 0),
                Background = Brushes.DarkSlateGray,
                Foreground = Brushes.Orange
            };
            TableCell cell2 = new TableCell(p2)
            {
                BorderBrush = new SolidColorBrush(Config.Theme.BorderColor),
                BorderThickness = new Thickness(0.5, 0, 0.5, 0),
                Background = Brushes.DarkSlateGray,
                Foreground = Brushes.Orange
            };

            TableRow row1 = new TableRow();
            row1.Cells.Add(cell1);
            row1.Cells.Add(cell2);
            group.Rows.Add(row1);

            // The input row is added only when rawData is neither null nor empty.
            if (!String.IsNullOrEmpty(rawData))
            {
                TableRow inputRow = GetTableRow("输入", rawData);
                group.Rows.Add(inputRow);
            }

            // Rows follow RecoderList order. Both result and its RecoderList are dereferenced
            // here, so neither may be null.
            foreach (EvalResultItemModel item in result.RecoderList)
            {
                TableRow row = GetTableRow(item.Code, item.Value);
                group.Rows.Add(row);
            }

            table.RowGroups.Add(group);

            return table;
        }

        /// <summary>
        /// 获取行对象
        /// - 大于 200 个字符，分页显示
        /// </summary>
        private static TableRow GetTableRow(String key, String value)
        {
            TableRow row = new TableRow();

            Paragraph pCell1 = new Paragraph(new Run(key))
            {
                TextAlignment = TextAlignment.Right,
                Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround),
                Margin = new Thickness(2, 0, 1, 2)
            };

            Paragraph pCell2 = new Paragraph();
            pCell2.TextAlignment = TextAlignment.Left;
            pCell2.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
            pCell2.Margin = new Thickness(1, 0, 2, 2);

            // For example, a 250-character value shows its first 200 characters, then a "……" line,
            // then a "[全部数据]" link that carries all 250 characters. A value of exactly 200
            // characters is shown whole. value must not be null, because its Length is read.
            if (value.Length > 200)
            {
                String v = value.Substring(0, 200) + "\r\n……\r\n";
                pCell2.Inlines.Add(new Run(v));
                pCell2.Inlines.Add(EvalDocumentBuilder.CreateHyperlink(value, Colors.BlueViolet, "[全部数据]"));
            }
            else
            {
                pCell2.Inlines.Add(new Run(value));
            }

            // Body cells have no top border; each row draws only its bottom edge, so the line
            // between two rows is not drawn twice.
            TableCell cell1 = new TableCell(pCell1)
            {
                BorderBrush = new SolidColorBrush(Config.Theme.BorderColor),
                BorderThickness = new Thickness(0.5, 0, 0.5, 0.5)
            };
            TableCell cell2 = new TableCell(pCell2)
            {
                BorderBrush = new SolidColorBrush(Config.Theme.BorderColor),
                BorderThickness = new Thickness(0.5, 0, 0.5, 0.5)
            };

            row.Cells.Add(cell1);
            row.Cells.Add(cell2);

            return row;
        }

        /// <summary>
        /// 创建超链接文本
        /// </summary>
        private static Hyperlink CreateHyperlink(String data, Color color, String title)
        {
            Run run = new Run(title);
            run.Foreground = new SolidColorBrush(color);

            Hyperlink link = new Hyperlink(run);
            link.IsEnabled = true;
            // The click handler reads the full text back from Tag on the sender.
            link.Tag = data;
            link.Cursor = Cursors.Hand;

            link.Click += (s, e) =>
            {
                Hyperlink lk = s as Hyperlink;
                if (lk != null)
                {
                    WinContent win = new WinContent();
                    win.txtData.Text = lk.Tag as string;
                    // ShowDialog is modal, so the rest of the window waits until the full-data
                    // dialog is closed.
                    win.ShowDialog();
                }
            };

            link.ToolTip = "点击查看详细信息";

            return link;
        }
    }
}
