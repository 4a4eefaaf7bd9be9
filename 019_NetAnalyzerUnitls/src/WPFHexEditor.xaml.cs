/*
 * Shows a byte buffer in a hex viewer made of three aligned text panes: offsets, hex bytes and
 * printable characters. The user selects a byte range by pressing or dragging in either the hex
 * pane or the character pane. LoadData copies the bytes, and BindData renders them 16 per row.
 * Selection then works on pixel positions: each pane keeps its own start and end point, and the
 * hex-pane X is three times the character-pane X because every byte shows as "XX " there. Every
 * selection path clears the old highlight, paints both panes through SelectByPoints, then calls
 * CalculateSelect, which turns the character-pane points back into SelectionStart and
 * SelectionLength and raises SelectionChanged.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace NetAnalyzer.Unitls
{
    public partial class WPFHexEditor : UserControl
    {
        /// <summary>
        /// Backing store for the shown bytes; LoadData replaces it with a copy of the caller's
        /// array and Invalidate empties it.
        /// </summary>
        private List<byte> _data = new List<byte>();

        /// <summary>
        /// Bytes per rendered row; BindData and the index/pixel conversions both use it, so screen
        /// rows and index arithmetic agree. BindData rejects an odd value.
        /// </summary>
        private const int BytePerLine = 16;

        /// <summary>
        /// Selection ends in hex-pane pixels; after snapping, X sits on a byte boundary, a multiple
        /// of three character widths.
        /// </summary>
        private Point selectStartPoint;
        private Point selectEndPoint;
        /// <summary>
        /// Selection ends in character-pane pixels, one character width per byte; only these points
        /// are converted back to byte indexes.
        /// </summary>
        private Point selectStartPoint_file;
        private Point selectEndPoint_file;
        /// <summary>
        /// Position of the last left-button press, compared against later move events in the same
        /// pane.
        /// </summary>
        private Point keeppoint;
        /// <summary>
        /// Size of one character cell, set by GetEFTDate; every pixel/index conversion multiplies
        /// or divides by these.
        /// </summary>
        private double CharWidth;
        private double CharHeight;

        public WPFHexEditor()
        {
            InitializeComponent();
            this.Background = new SolidColorBrush(Config.Theme.General_Background);

            txtAddress.Foreground = System.Windows.Media.Brushes.DeepSkyBlue;
            txtBytes.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            border1.BorderBrush = border2.BorderBrush = new SolidColorBrush(Config.Theme.BorderColor);
            // Must run after InitializeComponent because it reads txtAddress's font.
            GetEFTDate();

        }
        private List<byte> Data
        {
            get { return _data; }
            set { _data = value; }
        }
        /// <summary>
        /// 选中的前景色
        /// </summary>
        public Brush SelectForeground { get; set; } = Brushes.WhiteSmoke;
        /// <summary>
        /// 选中的前景色2
        /// </summary>
        public Brush SelectForeground2 { get; set; } = Brushes.WhiteSmoke;
        /// <summary>
        /// 选中的背景色
        /// </summary>
        public Brush SelectBackgroumnd { get; set; } = Brushes.RoyalBlue;
        /// <summary>
        /// 选中的背景色2
        /// </summary>
        public Brush SelectBackgroumnd2 { get; set; } = Brushes.RoyalBlue;
        /// <summary>
        /// 地址区域的颜色
        /// </summary>
        public Brush AddressBrush { get; set; } = Brushes.Gray;
        /// <summary>
        /// 字节区域的颜色
        /// </summary>
        public Brush BytesBrush { get; set; } = Brushes.Black;
        /// <summary>
        /// 文本区域的颜色
        /// </summary>
        public Brush CharBrush { get; set; } = Brushes.Black;

        /// <summary>
        /// Raised by CalculateSelect on every selection change, whether made from code or by mouse,
        /// and also when that computation fails.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// 选中字节的起始位置
        /// </summary>
        public int SelectionStart { get; set; } = 0;
        /// <summary>
        /// 选中字节的长度
        /// </summary>
        public int SelectionLength { get; set; } = 0;
        /// <summary>
        /// 当前数据块的长度
        /// </summary>
        public int DataLength
        {
            get
            {
                return Data.Count();
            }
        }

        /// <summary>
        /// 滚动到当前视图内
        /// </summary>
        public void ScrollIntoView()
        {
            // Sets the vertical offset to the selection start's Y minus 40, so that row shows a
            // little below the top edge instead of flush with it.
            SrcViewer.ScrollToVerticalOffset(selectStartPoint_file.Y - 40);
        }
        /// <summary>
        /// 清空所有数据
        /// </summary>
        public void Invalidate()
        {
            // Only the data and text are cleared; the selection points and
            // SelectionStart/SelectionLength keep their last values.
            Data.Clear();
            txtAddress.Text = "";
            txtBytes.Text = "";
            txtChar.Text = "";
        }
        /// <summary>
        /// 返回当前所有数据
        /// </summary>
        /// <returns></returns>
        public byte[] GetData()
        {
            return Data.ToArray();
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="data"></param>
        public void LoadData(byte[] data)
        {
            txtAddress.Text = "";
            txtBytes.Text = "";
            txtChar.Text = "";
            // ToList copies the array, so later changes to the caller's array do not reach the
            // view.
            Data = data.ToList();
            BindData(Data, BytePerLine);
        }
        /// <summary>
        /// 选中指定区域
        /// </summary>
        /// <param name="StartIndex"></param>
        /// <param name="EndIndex"></param>
        public void SelectData(int StartIndex, int EndIndex)
        {
            // A start past the end returns before ClearSelect and leaves the previous highlight
            // and selection values in place; a start equal to Data.Count is not rejected.
            if (Data.Count < StartIndex)
            {
                return;
            }
            ClearSelect();
            //计算出起点和结点
            selectStartPoint_file = GetPointByFileIndex(StartIndex);
            // EndIndex acts as an exclusive end: CalculateSelect yields length EndIndex -
            // StartIndex, so 16 to 20 selects bytes 16..19. Only an end greater than Data.Count is
            // clamped, to Data.Count - 1.
            if (Data.Count < EndIndex)
            {
                EndIndex = Data.Count - 1;
            }
            selectEndPoint_file = GetPointByFileIndex(EndIndex);
            // Hex-pane X is the character-pane X times three because each byte takes two digits
            // plus a space; Y is shared since both panes hold one row per 16 bytes.
            selectStartPoint = new Point(selectStartPoint_file.X * 3, selectStartPoint_file.Y);
            selectEndPoint = new Point(selectEndPoint_file.X * 3, selectEndPoint_file.Y);

            //选中字节区域
            SelectByPoints(txtBytes, selectStartPoint, selectEndPoint, SelectForeground, SelectBackgroumnd);
            //选中文本区域
            SelectByPoints(txtChar, selectStartPoint_file, selectEndPoint_file, SelectForeground2, SelectBackgroumnd2);
            //计算视图长度
            CalculateSelect();
            // Only SelectData scrolls; SelectDataByLength leaves the scroll position alone.
            ScrollIntoView();
        }
        /// <summary>
        /// 选中指定区域,根据长度
        /// </summary>
        /// <param name="StartIndex"></param>
        /// <param name="length"></param>
        public void SelectDataByLength(int StartIndex, int length)
        {
            if (Data.Count < StartIndex)
            {
                return;
            }
            ClearSelect();
            //计算出起点和结点
            selectStartPoint_file = GetPointByFileIndex(StartIndex);
            // Keeps the exclusive end at or before Data.Count: with 25 bytes, start 20 and length
            // 10 becomes length 5, and the end index 25 maps to column 9 of row 1.
            if (Data.Count < StartIndex + length)
            {
                length = Data.Count - StartIndex;
            }
            selectEndPoint_file = GetPointByFileIndex(StartIndex + length);

            selectStartPoint = new Point(selectStartPoint_file.X * 3, selectStartPoint_file.Y);
            selectEndPoint = new Point(selectEndPoint_file.X * 3, selectEndPoint_file.Y);
            //选中字节区域
            SelectByPoints(txtBytes, selectStartPoint, selectEndPoint, SelectForeground, SelectBackgroumnd);
            //选中文本区域
            SelectByPoints(txtChar, selectStartPoint_file, selectEndPoint_file, SelectForeground2, SelectBackgroumnd2);

            //计算视图长度
            CalculateSelect();
        }
        /// <summary>
        /// 得到选中的字节区域
        /// </summary>
        /// <returns></returns>
        public byte[] GetSelectData()
        {
            try
            {
                // Recomputes the range from the character-pane points, not from
                // SelectionStart/SelectionLength. The points may be in either order: start 40 and
                // end 35 return the 5 bytes from index 35.
                var StartOffset = GetFileIndexByPoint(selectStartPoint_file);
                var EndOffset = GetFileIndexByPoint(selectEndPoint_file);
                var length = Math.Abs(EndOffset - StartOffset);
                return Data.Skip(StartOffset < EndOffset ? StartOffset : EndOffset).Take(length).ToArray();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 鼠标在字节区域移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBytes_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a drag with the left button held extends the selection; the anchor set on press
            // stays fixed and only the end moves.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var p = e.GetPosition(txtBytes);
                // A move reported at the press position would snap the end onto the start and
                // replace the one-byte press selection with an empty one.
                if (keeppoint == p)
                    return;
                var b = e.GetPosition(txtBytes);
                Console.WriteLine("txtBytes_MouseMove 2");
                ClearSelect();
                Console.WriteLine("txtBytes_MouseMove 3");
                selectEndPoint = e.GetPosition(txtBytes);

                // Snaps the drag end to the nearest byte boundary in the hex pane before deriving
                // the character-pane end from it.
                ConvertSelectPointToChar(ref selectEndPoint);

                // Dividing by three gives the matching character column; ConvertSelectPoint then
                // rounds away any fraction left by the division.
                selectEndPoint_file = new Point(selectEndPoint.X / 3, selectEndPoint.Y);
                ConvertSelectPoint(ref selectEndPoint_file);

                SelectByPoints(txtBytes, selectStartPoint, selectEndPoint, SelectForeground, SelectBackgroumnd);
                SelectByPoints(txtChar, selectStartPoint_file, selectEndPoint_file, SelectForeground2, SelectBackgroumnd2);
                // Raises SelectionChanged on every qualifying move, not only when the drag ends.
                CalculateSelect();
            }
        }
        /// <summary>
        /// 鼠标在字节区按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtBytes_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press selects exactly one byte: the end goes three characters past the snapped
            // start in the hex pane and one character past it in the character pane, giving
            // SelectionLength 1.
            keeppoint = e.GetPosition(txtBytes);
            ClearSelect();
            selectStartPoint = e.GetPosition(txtBytes);
            ConvertSelectPointToChar(ref selectStartPoint);

            selectEndPoint = new Point(selectStartPoint.X + CharWidth * 3, selectStartPoint.Y);
            selectStartPoint_file = new Point(selectStartPoint.X / 3, selectStartPoint.Y);
            ConvertSelectPoint(ref selectStartPoint_file);
            selectEndPoint_file = new Point(selectStartPoint_file.X + CharWidth, selectStartPoint_file.Y);

            SelectByPoints(txtBytes, selectStartPoint, selectEndPoint, SelectForeground, SelectBackgroumnd);
            SelectByPoints(txtChar, selectStartPoint_file, selectEndPoint_file, SelectForeground2, SelectBackgroumnd2);

            CalculateSelect();
        }

        /// <summary>
        /// Snaps a hex-pane X to the start of the nearest byte cell by rounding to a column, then
        /// moving to a multiple of three. With CharWidth 8, X 59 rounds to column 7 (7 % 3 = 1) and
        /// drops to column 6, which is byte 2. X 65 rounds to column 8 (8 % 3 = 2) and rises to
        /// column 9, which is byte 3. Y is untouched.
        /// </summary>
        void ConvertSelectPointToChar(ref Point p)
        {
            var n2 = p.X;
            var di = Math.Round((n2 / (double)CharWidth), 0);
            int newi = (int)di;

            switch (newi % 3)
            {
                case 1://减一
                    newi = newi - 1;
                    break;
                case 2://加一
                    newi = newi + 1;
                    break;
            }
            p.X = newi * CharWidth;
        }

        /// <summary>
        /// 文本区域移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtChar_MouseMove(object sender, MouseEventArgs e)
        {
            // Mirror of the hex-pane drag: the end comes from the character pane, and the hex-pane
            // end is three times its X. Here the primary brushes go to the character pane and the
            // secondary ones to the hex pane.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var p = e.GetPosition(txtChar);
                if (keeppoint == p)
                    return;
                ClearSelect();
                selectEndPoint_file = e.GetPosition(txtChar);
                ConvertSelectPoint(ref selectEndPoint_file);

                SelectByPoints(txtChar, selectStartPoint_file, selectEndPoint_file, SelectForeground, SelectBackgroumnd);

                selectEndPoint = new Point(selectEndPoint_file.X * 3, selectEndPoint_file.Y);

                // The tripled X already lies on a byte boundary, so this only rounds it back onto
                // an exact cell edge.
                ConvertSelectPointToChar(ref selectEndPoint);

                SelectByPoints(txtBytes, selectStartPoint, selectEndPoint, SelectForeground2, SelectBackgroumnd2);
                CalculateSelect();
            }
        }
        /// <summary>
        /// 文本区域按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtChar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same one-byte press selection as in the hex pane, anchored from the clicked
            // character column instead.
            keeppoint = e.GetPosition(txtChar);
            ClearSelect();
            selectStartPoint_file = e.GetPosition(txtChar);
            ConvertSelectPoint(ref selectStartPoint_file);

            selectEndPoint_file = new Point(selectStartPoint_file.X + CharWidth, selectStartPoint_file.Y);
            selectStartPoint = new Point(selectStartPoint_file.X * 3, selectStartPoint_file.Y);
            ConvertSelectPointToChar(ref selectStartPoint);

            selectEndPoint = new Point(selectStartPoint.X + CharWidth * 3, selectStartPoint.Y);
            SelectByPoints(txtBytes, selectStartPoint, selectEndPoint, SelectForeground, SelectBackgroumnd);

            SelectByPoints(txtChar, selectStartPoint_file, selectEndPoint_file, SelectForeground2, SelectBackgroumnd2);
            CalculateSelect();
        }


        /// <summary>
        /// Rounds X to the nearest cell edge rather than truncating, so a click in a cell's right
        /// half moves to the next edge: with CharWidth 8, X 13 becomes 16. Y is left as is.
        /// </summary>
        void ConvertSelectPoint(ref Point p)
        {
            var n2 = p.X;
            var di = Math.Round((n2 / (double)CharWidth), 0);
            int newi = (int)di;
            p.X = newi * CharWidth;

        }

        /// <summary>
        /// 根据坐标选中TextBlock内的文章
        /// </summary>
        /// <param name="textBlock"></param>
        /// <param name="sp"></param>
        /// <param name="ep"></param>
        /// <param name="foreground"></param>
        /// <param name="background"></param>
        void SelectByPoints(TextBlock textBlock, Point sp, Point ep, Brush foreground, Brush background)
        {
            // With snapToContentBoundary set to true, a point outside the text, such as past a
            // short last row, resolves to the nearest text position instead of null.
            var startPointer = textBlock.GetPositionFromPoint(sp, true);
            var endPointer = textBlock.GetPositionFromPoint(ep, true);
            var textrange = new TextRange(startPointer, endPointer);
            textrange.ApplyPropertyValue(TextBlock.ForegroundProperty, foreground);
            textrange.ApplyPropertyValue(TextBlock.BackgroundProperty, background);
        }

        /// <summary>
        /// 计算选择的长度等属性
        /// </summary>
        void CalculateSelect()
        {
            try
            {
                // Only the character-pane points decide the byte range; the hex-pane points affect
                // just the highlight.
                var StartOffset = GetFileIndexByPoint(selectStartPoint_file);
                var EndOffset = GetFileIndexByPoint(selectEndPoint_file);
                int length = Math.Abs(EndOffset - StartOffset);

                // Handles a backwards drag: an anchor at index 40 dragged back to 35 gives start
                // 35 and length 5.
                SelectionStart = StartOffset > EndOffset ? EndOffset : StartOffset;
                SelectionLength = length;
                SelectionChanged?.Invoke(this, new EventArgs());

            }
            catch (Exception ex)
            {
                // Any exception resets the selection to empty but still raises SelectionChanged,
                // so listeners get one notification per call.
                SelectionStart = 0;
                SelectionLength = 0;
                SelectionChanged?.Invoke(this, new EventArgs());
            }
        }

        void ClearSelect()
        {

            // Clears formatting across each whole pane, not only the last highlighted range; every
            // selection path calls this before painting again.
            TextRange textrange = new TextRange(txtBytes.ContentStart, txtBytes.ContentEnd);
            textrange.ClearAllProperties();

            TextRange textrange2 = new TextRange(txtChar.ContentStart, txtChar.ContentEnd);
            textrange2.ClearAllProperties();
        }
        /// <summary>
        /// 根据数据索引计算数据在文本区域、字节区域的坐标
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private Point GetPointByFileIndex(int index)
        {
            // Maps an index to the top-left pixel of its character cell: index 20 is column 4, row
            // 1, giving (4·CharWidth, 1·CharHeight). Callers multiply X by three for the hex pane.
            var x = index % BytePerLine;
            var y = index / BytePerLine;
            return new Point(x * CharWidth, y * CharHeight);
        }
        /// <summary>
        /// 根据文本或字节区域的坐标来计算索引
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private int GetFileIndexByPoint(Point point)
        {
            // Truncates both coordinates to whole cells, so any point inside a cell maps to that
            // cell's byte. An X at column 16, just past a row, yields the first index of the next
            // row, which is the exclusive end a press on column 15 needs.
            var yy = point.Y / CharHeight;
            var xx = (int)(point.X / CharWidth);
            int i = (int)(yy);
            return i * BytePerLine + xx;
        }
        /// <summary>
        /// 根据窗体当前字体，计算出单个字符的宽度和高度
        /// </summary>
        private void GetEFTDate()
        {
            // Measures one "F" in the address pane's font; the index/pixel math assumes every
            // character in the hex and character panes has this same width and height.
            var fontfamil = txtAddress.FontFamily;
            var fontsize = txtAddress.FontSize;
            var typeface = new Typeface(fontfamil, txtAddress.FontStyle, txtAddress.FontWeight, txtAddress.FontStretch);
            var simpleText1 = new FormattedText("F", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, fontsize, new SolidColorBrush(Config.Theme.General_Foreground));
            var simpleText2 = new FormattedText("F", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, fontsize, new SolidColorBrush(Config.Theme.General_Foreground));

            CharWidth = simpleText1.Width;
            CharHeight = simpleText2.Height + 0.001;
        }
        /// <summary>
        /// 绑定数据到视图
        /// </summary>
        /// <param name="data"></param>
        /// <param name="count"></param>
        private void BindData(List<byte> data, int count)
        {
            if (count % 2 == 1)
                throw new ArgumentException("count 必须是2的整数倍。");
            StringBuilder adStr = new StringBuilder();
            StringBuilder Hexstr = new StringBuilder();
            StringBuilder Chstr = new StringBuilder();
            // i is 1-based so that i % count == 0 marks the last byte of a full row.
            for (int i = 1; i <= data.Count; i++)
            {
                Hexstr.Append(data[i - 1].ToString("X2") + " ");
                // Control bytes, space (32) and bytes from 127 up show as '.', keeping exactly one
                // character per byte in the character pane.
                if (data[i - 1] <= 32 || data[i - 1] >= 127)
                {
                    Chstr.Append('.');
                }
                else
                {
                    Chstr.Append(Encoding.ASCII.GetString(new[] { data[i - 1] }));

                }
                if (i % count == 0)
                {
                    // Each full row writes its start offset: for i = 32, (32 - 16) / 16 * 16 = 16,
                    // printed as 00000010.
                    adStr.AppendLine(((i - count) / count * count).ToString("X8"));
                    Hexstr.AppendLine();
                    Chstr.AppendLine();
                }
                else if (i == data.Count)
                {
                    // A partial last row gets its offset without a line break: with 20 bytes, i =
                    // 20 gives 19 / 16 * 16 = 16. Empty data leaves all three strings empty.
                    adStr.Append(((i - 1) / count * count).ToString("X8"));
                }
            }
            BindDataTUI(adStr.ToString(), Hexstr.ToString(), Chstr.ToString());
        }
        /// <summary>
        /// 绑定数据到TextBlock进行显示
        /// </summary>
        /// <param name="ad"></param>
        /// <param name="hexstr"></param>
        /// <param name="chstr"></param>
        private void BindDataTUI(string ad, string hexstr, string chstr)
        {
            // Assigning Text replaces the panes' inline content, so any earlier highlight goes
            // with the old content.
            txtAddress.Text = ad;
            txtBytes.Text = hexstr;
            txtChar.Text = chstr;
        }
    }
}
