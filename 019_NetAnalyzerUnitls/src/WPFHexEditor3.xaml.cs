/*
 * Shows a byte buffer as hex text built by FormatTools in a TextBox and selects whole bytes,
 * treating each byte as three characters of text. A mouse press stores one snapped character index
 * and the release stores another. SetSelectPostion then selects the text between the two, converts
 * it to a byte offset and count, and raises SelectionChanged. Keys are swallowed: Left and Right
 * move a collapsed selection by one byte, and Return raises HexEditor3KeyDown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// Interaction logic for WPFHexEditor3.xaml
    /// </summary>
    public partial class WPFHexEditor3 : UserControl
    {
        bool isLoading { get; set; } = false;
        List<byte> DataBuff { get; set; } = new List<byte>();
        #region Methond
        public WPFHexEditor3()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ChangeTheme();
            // Focus moves to the text box on load so that its key handler receives Left, Right and
            // Return.
            txtBytes.Focus();
            txtBytes.Focus();
        }
        public void ChangeTheme()
        {

            this.Background = new SolidColorBrush(Config.Theme.General_Background);
            txtBytes.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);

        }
        public int SelectionStart { get; set; }
        public int SelectionLength { get; set; }
        public int DataLength => DataBuff.Count();
        public event EventHandler SelectionChanged = null;
        public event HexEditor3Handler HexEditor3KeyDown = null;

        public void Invalidate()
        {
            DataBuff.Clear();
            txtBytes.Text = "";

        }
        /// <summary>
        /// 获取WPFHexEditor中的数据
        /// </summary>
        /// <returns></returns>
        public byte[] GetData()
        {
            return DataBuff.ToArray();
        }
        /// <summary>
        /// 加载数据显示
        /// </summary>
        /// <param name="data"></param>
        public void LoadData(byte[] data)
        {
            // Null data is ignored and leaves the current contents. Otherwise the text is rebuilt
            // from a copy of the array and the selection resets to zero, without raising
            // SelectionChanged.
            if (data == null) return;
            txtBytes.Text = "";
            SelectionStart = 0;
            SelectionLength = 0;
            if (DataBuff == null)
            {
                UI.NTips.Show(null, "当前数据为空。", 3000);
            }
            else
            {
                DataBuff = data.ToList();
                txtBytes.Text = FormatTools.getArryStringWithSpace(DataBuff.ToArray());
            }
        }

        public void SelectData(int StartIndex, int EndIndex)
        {
            if (DataBuff.Count < StartIndex)
            {
                return;
            }
            // Turns an exclusive end offset into a length, so 4 to 10 selects 6 bytes. Only a
            // start beyond Count is rejected.
            int Length = EndIndex - StartIndex;
            SelectDataByLength(StartIndex, Length);
        }

        public void SelectDataByLength(int StartIndex, int length)
        {
            SelectionStart = StartIndex;
            SelectionLength = length;
            // Selects three characters per byte, so start 2 with length 4 selects characters 6 to
            // 17. There is no range check here, and SelectionChanged is not raised.
            txtBytes.Select(SelectionStart * 3, SelectionLength * 3);
        }

        /// <summary>
        /// 获取当前选择数据
        /// </summary>
        /// <returns></returns>
        public byte[] GetSelectData()
        {
            try
            {
                // The result is parsed back from the selected text rather than read from DataBuff.
                string s = txtBytes.SelectedText;
                byte[] bytes = FormatTools.StrToArry(s);
                return bytes;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void SetSelectPostion()
        {
            try
            {
                int StartIndex = 0;
                int EndIndex = 0;
                // Orders the two indices so that a drag works in either direction.
                if (point1 < point2)
                {
                    StartIndex = point1;
                    EndIndex = point2;
                }
                else
                {
                    StartIndex = point2;
                    EndIndex = point1;
                }
                int Length = Math.Abs(EndIndex - StartIndex);
                txtBytes.Select(StartIndex, Length);
                // Character indices become bytes by dividing by 3, so indices 9 to 21 give start 3
                // and length 4.
                SelectionStart = StartIndex / 3;
                SelectionLength = Length / 3;
                System.Console.WriteLine("(" + SelectionStart.ToString() + "," + SelectionLength.ToString() + ")");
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
                // If anything above throws, for example when a negative start reaches
                // txtBytes.Select, the selection falls back to zero and listeners are still
                // notified.
                SelectionStart = 0;
                SelectionLength = 0;
                if (SelectionChanged != null)
                {
                    SelectionChanged(this, new EventArgs());
                }
            }
        }
        #endregion
        #region Properity
        public Brush SelectForeground { get; set; } = Brushes.WhiteSmoke;
        public Brush SelectBackgroumnd { get; set; } = Brushes.RoyalBlue;
        public Brush BytesBrush { get; set; } = Brushes.Black;
        /// <summary>
        /// These are the character indices of the press and the release, each snapped to a byte
        /// boundary.
        /// </summary>
        int point1 = 0;
        int point2 = 0;
        Point StartP = new Point();
        #endregion
        #region Event
        private void txtBytes_PreviewMouseMove(object sender, MouseEventArgs e)
        {
        }

        private void txtBytes_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only the press point is recorded here; the selection is applied when the button
            // comes up.
            StartP = e.GetPosition(txtBytes);
            point1 = txtBytes.GetCharacterIndexFromPoint(StartP, true);
            FixBytesPostion(ref point1);
        }
        private void TxtBytes_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            point2 = txtBytes.GetCharacterIndexFromPoint(e.GetPosition(txtBytes), true);
            FixBytesPostion(ref point2);
            SetSelectPostion();
        }


        #region Fun
        /// <summary>
        /// Moves a character index to the start of its three-character group: 7 becomes 6, 8
        /// becomes 9, and 9 stays 9.
        /// </summary>
        private void FixBytesPostion(ref int startP)
        {
            int i = startP;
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
            startP = i;
        }
        #endregion
        #endregion

        private void TxtBytes_LostFocus(object sender, RoutedEventArgs e)
        {
            // Marking the event handled stops it from reaching handlers further up the element
            // tree.
            e.Handled = true;
        }

        private void TxtBytes_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Every key is marked handled, so the text box never processes typed or navigation
            // keys itself.
            e.Handled = true;
            if (e.Key == Key.Left)
            {
                // Left and Right collapse both points onto the index three characters before or
                // after the current selection start, which gives a zero-length selection one byte
                // over. Other keys reapply the last points.
                point2 = point1 = txtBytes.SelectionStart - 3;
            }
            else if (e.Key == Key.Right)
            {
                point2 = point1 = txtBytes.SelectionStart + 3;
            }
            SetSelectPostion();
            // Return raises HexEditor3KeyDown after the selection has been reapplied.
            if (e.Key == Key.Return)
            {
                if (HexEditor3KeyDown != null)
                {
                    HexEditor3KeyDown(this, new EventArgs());
                }
            }
        }
    }
}
