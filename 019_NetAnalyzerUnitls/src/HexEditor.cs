/*
 * A TextBox that shows a byte array as hex text and maps character positions to byte indexes at a
 * fixed three characters per byte. LoadData copies the bytes into DataBuff for GetSelectData and
 * sets Text. The public selection properties hide the base ones and convert by dividing or
 * multiplying by 3. SelectionChanged fires after every mouse-up and key-up, whether or not the
 * selection moved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// WinForms 十六进制查看控件: 每字节显示为 "XX " 三个字符, 选择位置与长度以字节计
    /// </summary>
    public class HexEditor : TextBox
    {
        List<byte> DataBuff = new List<byte>();

        public HexEditor()
        {
            Multiline = true;
            WordWrap = true;
            ScrollBars = ScrollBars.Vertical;
            HideSelection = false;
        }

        public int DataLength => DataBuff.Count;

        public new int SelectionStart
        {
            // A caret at character 7, inside the third byte, gives byte 2.
            get { return base.SelectionStart / 3; }
            set { base.SelectionStart = value * 3; }
        }

        /// <summary>
        /// 选中的字符数向上取整为字节数, 最后一个字节后的空格可不选
        /// </summary>
        public new int SelectionLength
        {
            // Selecting "0A 1B" (5 characters) gives (5+1)/3 = 2 bytes; a single selected
            // character gives 0.
            get { return (base.SelectionLength + 1) / 3; }
            set { base.SelectionLength = value * 3; }
        }

        public event EventHandler SelectionChanged;

        public void LoadData(byte[] data)
        {
            DataBuff = data.ToList();
            Text = FormatTools.getArryStringWithSpace(data);
        }

        /// <summary>
        /// EndIndex 不含在内: SelectData(4, 10) 选中6个字节
        /// </summary>
        public void SelectData(int StartIndex, int EndIndex)
        {
            SelectDataByLength(StartIndex, EndIndex - StartIndex);
        }

        public void SelectDataByLength(int StartIndex, int length)
        {
            Select(StartIndex * 3, length * 3);
            ScrollIntoView();
        }

        public byte[] GetSelectData()
        {
            if (SelectionLength == 0) return null; // 未选中字节, 调用方据此判断
            return DataBuff.Skip(SelectionStart).Take(SelectionLength).ToArray();
        }

        public void ScrollIntoView()
        {
            ScrollToCaret();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
