/*
 * Shows a byte buffer as a read-only hex dump in three text blocks with 16 bytes per row: a
 * six-digit hex address, two hex digits plus a space per byte, and one character per byte. The
 * selection is held as pixel points in the hex and char columns. These points are turned into byte
 * offsets on the assumption that every character cell has the size of a measured "0", so a byte
 * spans three cells in the hex column and one in the char column. Mouse handlers and SelectData
 * move the points, clear the old highlight, paint the new one in both columns, then recompute
 * SelectionStart and SelectionLength and raise SelectionChanged.
 */
using System;
using System.Collections.Generic;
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
    /// <summary>
    /// Interaction logic for WPFHexEditor2.xaml
    /// </summary>
    public partial class WPFHexEditor2 : UserControl
    {
        /// <summary>
        /// This flag is set only while LoadData runs, and the hex-column mouse handlers return at
        /// once while it is true.
        /// </summary>
        bool isLoading { get; set; } = false;
        List<byte> DataBuff { get; set; } = new List<byte>();
        #region Methond
        public WPFHexEditor2()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ChangeTheme();
            // The cell size is measured here, on load. Until then FontScreenWith and
            // FontScreenHeight are zero, and every offset calculation depends on them.
            GetScreenSize();
        }
        public void ChangeTheme()
        {
            this.Background = new SolidColorBrush(Config.Theme.General_Background);
            txtAddress.Foreground = Brushes.DeepSkyBlue;
            txtBytes.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            border1.BorderBrush = border2.BorderBrush = new SolidColorBrush(Config.Theme.BorderColor);
        }
        /// <summary>
        /// These are the byte offset and byte count in the data, not in the text. SetSelectPostion
        /// writes them and LoadData resets them to zero.
        /// </summary>
        public int SelectionStart { get; set; }
        public int SelectionLength { get; set; }
        public int DataLength => DataBuff.Count();
        /// <summary>
        /// Raised after each selection update, including when LoadData resets the selection and
        /// when SetSelectPostion fails and falls back to zero.
        /// </summary>
        public event EventHandler SelectionChanged = null;
        public void ScrollIntoView()
        {
            // Puts the first row of the selection 40 units below the viewer's top edge, using the
            // pixel Y of the hex start point.
            SrcViewer.ScrollToVerticalOffset(byteStartP.Y - 40);
        }
        public void Invalidate()
        {
            // Only the data and the text are cleared; the selection points and
            // SelectionStart/SelectionLength keep their old values.
            DataBuff.Clear();
            txtAddress.Text = "";
            txtBytes.Text = "";
            txtChar.Text = "";
        }
        public byte[] GetData()
        {
            return DataBuff.ToArray();
        }
        public void LoadData(byte[] data)
        {
            isLoading = true;
            txtAddress.Text = "";
            txtBytes.Text = "";
            txtChar.Text = "";
            SelectionStart = 0;
            SelectionLength = 0;
            byteStartP = new Point(0d, 0d);
            byteEndP = new Point(0d, 0d);
            charStartP = new Point(0d, 0d);
            charEndP = new Point(0d, 0d);
            DataBuff = data.ToList();
            // Uses 16 bytes per row; GetPoint and GetOffset hard-code the same row length, so all
            // three must change together.
            DisplayContent(DataBuff, 16);
            isLoading = false;
            if (SelectionChanged != null)
            {
                SelectionChanged(this, new EventArgs());
            }
        }

        public void SelectData(int StartIndex, int EndIndex)
        {
            // A start beyond the data leaves the old selection in place, while a start equal to
            // Count is still accepted.
            if (DataBuff.Count < StartIndex)
            {
                return;
            }
            ThemeClear();
            charStartP = GetPoint(StartIndex);
            if (DataBuff.Count < EndIndex)
            {
                // An end past the data is pulled back to the last byte, so SelectData(0, 1000) on
                // 20 bytes ends at offset 19.
                EndIndex = DataBuff.Count - 1;
            }
            charEndP = GetPoint(EndIndex);
            // A byte takes one cell in the char column and three in the hex column, so the hex X
            // is three times the char X. For example, offset 35 gives the char point (3w, 2h) and
            // the hex point (9w, 2h).
            byteStartP = new Point(charStartP.X * 3, charStartP.Y);
            byteEndP = new Point(charEndP.X * 3, charEndP.Y);
            DrawSelect(txtBytes, byteStartP, byteEndP, SelectForeground, SelectBackgroumnd);
            DrawSelect(txtChar, charStartP, charEndP, SelectForeground2, SelectBackgroumnd2);
            SetSelectPostion();
            ScrollIntoView();
        }

        /// <summary>
        /// Works like SelectData, but the end offset is StartIndex + length, exclusive and clamped
        /// to Count. For example, start 0 with length 16 ends at GetPoint(16) = (0, h), the start
        /// of the next row. This method does not scroll.
        /// </summary>
        public void SelectDataByLength(int StartIndex, int length)
        {
            if (DataBuff.Count < StartIndex)
            {
                return;
            }
            ThemeClear();
            charStartP = GetPoint(StartIndex);
            if (DataBuff.Count < StartIndex + length)
            {
                length = DataBuff.Count - StartIndex;
            }
            charEndP = GetPoint(StartIndex + length);
            byteStartP = new Point(charStartP.X * 3, charStartP.Y);
            byteEndP = new Point(charEndP.X * 3, charEndP.Y);
            DrawSelect(txtBytes, byteStartP, byteEndP, SelectForeground, SelectBackgroumnd);
            DrawSelect(txtChar, charStartP, charEndP, SelectForeground2, SelectBackgroumnd2);
            SetSelectPostion();
        }
        /// <summary>
        /// 获取当前选择数据
        /// </summary>
        /// <returns></returns>
        public byte[] GetSelectData()
        {
            try
            {
                // Offsets come from the char-column points, so the result holds the bytes between
                // them in whichever direction the drag went. Equal points give an empty array.
                int StartIndex = GetOffset(charStartP);
                int EndIndex = GetOffset(charEndP);
                int Length = Math.Abs(EndIndex - StartIndex);
                var res = DataBuff.Skip(StartIndex < EndIndex ? StartIndex : EndIndex).Take(Length).ToArray();
                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region Properity
        public Brush SelectForeground { get; set; } = Brushes.WhiteSmoke;
        public Brush SelectForeground2 { get; set; } = Brushes.WhiteSmoke;
        public Brush SelectBackgroumnd { get; set; } = Brushes.RoyalBlue;
        public Brush SelectBackgroumnd2 { get; set; } = Brushes.RoyalBlue;
        public Brush AddressBrush { get; set; } = Brushes.Gray;
        public Brush BytesBrush { get; set; } = Brushes.Black;
        public Brush CharBrush { get; set; } = Brushes.Black;
        /// <summary>
        /// These are selection corners in pixels inside txtBytes and txtChar. The char points are
        /// the ones turned into byte offsets, and the hex points are derived from them, or they
        /// from the hex points, by a factor of 3 in X.
        /// </summary>
        Point byteStartP;
        Point byteEndP;
        Point charStartP;
        Point charEndP;
        /// <summary>
        /// Records where the last button press landed. A drag handler ignores a move reported at
        /// exactly that spot, so a press without movement keeps its one-byte selection.
        /// </summary>
        Point refPoint;
        double FontScreenWith;
        double FontScreenHeight;
        #endregion

        #region Event
        private void txtBytes_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (isLoading) return;
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point p = e.GetPosition(txtBytes);
                if (refPoint == p) return;
                ThemeClear();
                byteEndP = e.GetPosition(txtBytes);
                FixBytesPostion(ref byteEndP);
                // Hex cells map back to char cells by dividing X by 3. For example, a hex X of 27w
                // (byte 9) becomes a char X of 9w, which is then rounded onto a cell.
                charEndP = new Point(byteEndP.X / 3, byteEndP.Y);
                FixCharPostion(ref charEndP);
                DrawSelect(txtBytes, byteStartP, byteEndP, SelectForeground, SelectBackgroumnd);
                DrawSelect(txtChar, charStartP, charEndP, SelectForeground2, SelectBackgroumnd2);
                SetSelectPostion();
            }
        }

        private void txtBytes_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (isLoading) return;
            refPoint = e.GetPosition(txtBytes);
            ThemeClear();
            byteStartP = e.GetPosition(txtBytes);
            FixBytesPostion(ref byteStartP);
            // A press selects exactly one byte: the hex end is three cells after the snapped
            // start, and the char end is one cell after its start.
            byteEndP = new Point(byteStartP.X + FontScreenWith * 3, byteStartP.Y);
            DrawSelect(txtBytes, byteStartP, byteEndP, SelectForeground, SelectBackgroumnd);
            charStartP = new Point(byteStartP.X / 3, byteStartP.Y);
            FixCharPostion(ref charStartP);
            charEndP = new Point(charStartP.X + FontScreenWith, charStartP.Y);
            DrawSelect(txtChar, charStartP, charEndP, SelectForeground2, SelectBackgroumnd2);
            SetSelectPostion();
        }


        #region Fun
        /// <summary>
        /// Snaps a hex-column X to the first cell of a byte's three-cell group. It rounds to the
        /// nearest cell, then shifts by one: cell 7 (7 % 3 = 1) goes back to 6, which is byte 2,
        /// and cell 8 (8 % 3 = 2) moves on to 9, which is byte 3.
        /// </summary>
        private void FixBytesPostion(ref Point startP)
        {
            double sp = startP.X;
            int i = (int)Math.Round(sp / FontScreenWith, 0);
            switch (i % 3)
            {
                case 1:
                    i--;
                    break;
                case 2:
                    i++;
                    break;
                default:
                    break;
            }
            startP.X = i * FontScreenWith;
        }
        /// <summary>
        /// Mirrors the hex-column drag: the char end is snapped to a cell, and the hex end is found
        /// by multiplying its X by 3 and snapping it to a byte group.
        /// </summary>
        private void txtChar_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point p = e.GetPosition(txtChar);
                if (refPoint == p) return;
                ThemeClear();
                charEndP = e.GetPosition(txtChar);
                FixCharPostion(ref charEndP);
                DrawSelect(txtChar, charStartP, charEndP, SelectForeground, SelectBackgroumnd);
                byteEndP = new Point(charEndP.X * 3, charEndP.Y);
                FixBytesPostion(ref byteEndP);
                DrawSelect(txtBytes, byteStartP, byteEndP, SelectForeground2, SelectBackgroumnd2);
                SetSelectPostion();
            }
        }

        private void txtChar_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            refPoint = e.GetPosition(txtChar);
            ThemeClear();
            charStartP = e.GetPosition(txtChar);
            FixCharPostion(ref charStartP);
            charEndP = new Point(charStartP.X + FontScreenWith, charStartP.Y);
            byteStartP = new Point(charStartP.X * 3, charStartP.Y);
            FixBytesPostion(ref byteStartP);
            byteEndP = new Point(byteStartP.X + FontScreenWith * 3, byteStartP.Y);
            DrawSelect(txtBytes, byteStartP, byteEndP, SelectForeground, SelectBackgroumnd);
            DrawSelect(txtChar, charStartP, charEndP, SelectForeground2, SelectBackgroumnd2);
            SetSelectPostion();
        }
        /// <summary>
        /// Rounds X to the nearest whole cell; the char column has one cell per byte, so no group
        /// adjustment is needed.
        /// </summary>
        private void FixCharPostion(ref Point startP)
        {
            double sp = startP.X;
            int i = (int)Math.Round(sp / FontScreenWith, 0);
            startP.X = i * FontScreenWith;
        }
        /// <summary>
        /// Maps both pixel points to the nearest text positions in the block and paints the run
        /// between them. Earlier highlights remain unless ThemeClear ran first.
        /// </summary>
        private void DrawSelect(TextBlock tagBlock, Point p1, Point p2, Brush Foreground, Brush Background)
        {
            TextPointer start = tagBlock.GetPositionFromPoint(p1, true);
            TextPointer end = tagBlock.GetPositionFromPoint(p2, true);
            TextRange textRange = new TextRange(start, end);
            textRange.ApplyPropertyValue(TextBlock.ForegroundProperty, Foreground);
            textRange.ApplyPropertyValue(TextBlock.BackgroundProperty, Background);
        }
        private void SetSelectPostion()
        {
            try
            {
                // Uses the lower offset as the start and the distance between the two as the
                // length. For example, dragging from offset 20 back to 5 gives start 5 and length
                // 15.
                int StartIndex = GetOffset(charStartP);
                int EndIndex = GetOffset(charEndP);
                int Length = Math.Abs(EndIndex - StartIndex);
                SelectionStart = StartIndex < EndIndex ? StartIndex : EndIndex;
                SelectionLength = Length;
                if (SelectionLength > (SelectionStart + DataBuff.Count))
                {
                    SelectionLength = DataBuff.Count - SelectionStart;
                }
                if (SelectionChanged != null)
                {
                    SelectionChanged(this, new EventArgs());
                }
            }
            catch (Exception)
            {
                // On any failure the selection resets to offset 0 with zero length, and listeners
                // are still notified.
                SelectionStart = 0;
                SelectionLength = 0;
                if (SelectionChanged != null)
                {
                    SelectionChanged(this, new EventArgs());
                }
            }
        }
        private void ThemeClear()
        {
            // Removes every formatting property from the whole text of both blocks, which erases
            // the previous highlight before a new one is drawn.
            TextRange textRange1 = new TextRange(txtBytes.ContentStart, txtBytes.ContentEnd);
            textRange1.ClearAllProperties();
            TextRange textRange2 = new TextRange(txtChar.ContentStart, txtChar.ContentEnd);
            textRange2.ClearAllProperties();
        }
        #endregion
        #endregion

        #region FunTool
        /// <summary>
        /// 获取某个对应offset点的坐标
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        private Point GetPoint(int offset)
        {
            // Converts an offset to the pixel point of its char cell, with 16 cells per row. For
            // example, offset 35 is column 3, row 2, which gives (3w, 2h).
            int x = offset % 16;
            int y = offset / 16;
            Point sp = new Point(x * FontScreenWith, y * FontScreenHeight);
            return sp;
        }
        /// <summary>
        /// 根据数据选项中鼠标选项点获取对应的偏移
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private int GetOffset(Point p)
        {
            // Reverses GetPoint: rows are floored and columns are rounded. So (3w, 2h) gives 2 *
            // 16 + 3 = 35, and a point 2.6 cells across counts as column 3.
            double yp = p.Y / FontScreenHeight;
            int xp = (int)Math.Round(p.X / FontScreenWith);
            int offset = (int)Math.Floor(yp) * 16 + xp;
            return offset;
        }
        /// <summary>
        /// 获取字体的size
        /// </summary>
        private void GetScreenSize()
        {
            // Measures a single "0" in the address block's font. The offset calculations use that
            // one cell size for both the hex and the char columns.
            FontFamily font = txtAddress.FontFamily;
            double fontSize = txtAddress.FontSize;
            Typeface typeface = new Typeface(font, txtAddress.FontStyle, txtAddress.FontWeight, txtAddress.FontStretch);
            FormattedText formattedText = new FormattedText("0", System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, fontSize, new SolidColorBrush(Config.Theme.General_Foreground));
            FontScreenWith = formattedText.Width;
            FontScreenHeight = formattedText.Height + 0.001;
        }
        /// <summary>
        /// 把数据显示到界面
        /// </summary>
        /// <param name="data"></param>
        /// <param name="rowLength"></param>
        private void DisplayContent(List<byte> data, int rowLength)
        {
            // rowLength must be even. A line break follows every rowLength bytes, and a completed
            // row writes its address as i - rowLength, so i = 32 gives 000010. A final short row
            // writes its own start instead, so 20 bytes with i = 20 gives 000010, and it gets no
            // trailing break. Empty data gives three empty texts.
            if (rowLength % 2 == 1) throw new ArgumentException("必须是偶数！");
            StringBuilder address = new StringBuilder();
            StringBuilder bytes = new StringBuilder();
            StringBuilder chars = new StringBuilder();
            int count = 0;
            for (int i = 1; i <= data.Count; i++)
            {
                bytes.Append(data[i - 1].ToString("X2") + " ");
                // Only bytes 33 to 126 are shown as themselves. Control bytes, the space (32) and
                // bytes above 126 show as a dot, so the char column keeps one cell per byte.
                if (data[i - 1] < 33 || data[i - 1] > 126)
                {
                    chars.Append(".");
                }
                else
                {
                    chars.Append(Encoding.ASCII.GetString(new byte[] { data[i - 1] }));
                }

                if (i % rowLength == 0)
                {
                    address.AppendLine(((i - rowLength) / rowLength * rowLength).ToString("X6"));
                    bytes.AppendLine();
                    chars.AppendLine();
                }
                else { if (i == data.Count) { address.Append(((i - 1) / rowLength * rowLength).ToString("X6")); } count = i; }

            }
            InsertLine(count, address.ToString(), bytes.ToString(), chars.ToString());
        }
        /// <summary>
        /// 插入行
        /// </summary>
        /// <param name="count"></param>
        /// <param name="Address"></param>
        /// <param name="bytes"></param>
        /// <param name="ascii"></param>
        private void InsertLine(int count, string Address, string bytes, string ascii)
        {
            txtAddress.Text = Address;
            txtBytes.Text = bytes;
            txtChar.Text = ascii;
        }
        #endregion
    }
}
