/*
 * Hosts an editable list of byte payload rows, section headers and free text rows. The user can
 * load bytes from files or hex text, cut rows apart, join neighbours, run conversions or scripts
 * on a row, and save or reopen the whole layout as an XML project file. Most operations act on
 * HexHost.SelectedItem and then call UpdatePos_and_Id, which renumbers the rows, records an undo
 * snapshot and clears IsSaved. Undo, redo, saving and opening all share one pair of methods:
 * GetProjectModel turns the rows into a model and SetProjectModel rebuilds rows from one. Each new
 * data row is wired to P_Hex3EnterKeyDown and ShowConvertValue, so the row's Hex3EnterKeyDown
 * event splits it at the cursor and selecting bytes refreshes the CtrDataConvert view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Annotations;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using NetAnalyzer.Unitls.UI;
using NetAnalyzer.Unitls;
using System.Windows.Controls.Primitives;
using NetAnalyzer.Unitls.FileModel;
using NetAnalyzer.Components.Payload.Lines;
using NetAnalyzer.Components.Com;
using NetAnalyzer.Core;
using MangoScriptLib.API;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// PayloadByteConvert.xaml 的交互逻辑
    /// </summary>
    public partial class PayloadByteConvert : UserControl
    {
        /// <summary>
        /// 保存状态？
        /// </summary>
        public bool IsSaved { get; set; } = true;

        /// <summary>
        /// Snapshots of the layout in order of change; after each recorded change the last entry
        /// equals what is on screen, which Undo relies on.
        /// </summary>
        private List<CvrtProjectModel> undoList = new List<CvrtProjectModel>(); //撤销
        private List<CvrtProjectModel> redoList = new List<CvrtProjectModel>();//恢复
        /// <summary>
        /// Cap for both snapshot lists: when a push makes a list hold 51 entries, its oldest entry
        /// is removed so it holds 50 again.
        /// </summary>
        private int StepCount = 50;//步骤数量
        /// <summary>
        /// Script functions that ReflectManager finds on TraceFunctionLibrary; every CvrtHexLine is
        /// built with this array, so it must be filled before the first row is created.
        /// </summary>
        public MethodModel[] funList; //脚本函数列表方法列表    

        /// <summary>
        /// The conversion menu is built before ChangeTheme runs so its new submenu items receive
        /// the theme brushes, and funList is filled before any Add or Load call can create a row.
        /// </summary>
        public PayloadByteConvert()
        {
            InitializeComponent();

            //初始化转换菜单
            CovertHelper.InitConvertMenu(HexHost.ContextMenu, null, ConvertClick);

            //设置主题（记载主题设置）
            ChangeTheme();

            //初始化脚本函数列表
            LoadFunctionList();
        }

        /// <summary>
        /// Click handler given to InitConvertMenu: the clicked item's Tag string is run as code on
        /// the selected row through DoRunCode; a sender that is not a MenuItem does nothing.
        /// </summary>
        private void ConvertClick(object sender,EventArgs e)
        {

            MenuItem item = sender as MenuItem;
            if (item is MenuItem)
            {
                DoRunCode(item.Tag as string );
            }
        }

        /// <summary>
        /// 修改主题
        /// </summary>
        public void ChangeTheme()
        {
            // Brushes are rebuilt from Config.Theme on each call, so calling it again after the
            // theme changes repaints the host and the menu.
            HexHost.ContextMenu.Background = new SolidColorBrush(Config.Theme.Menu_Background);
            HexHost.ContextMenu.Foreground = new SolidColorBrush(Config.Theme.Menu_Foreground);
            HexHost.Background= new SolidColorBrush(Config.Theme.Header_BackGround);
            HexHost.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            foreach (var item in HexHost.ContextMenu.Items)
            {
                MenuItem menuItem = item as MenuItem;
                if (menuItem is MenuItem)
                {
                    if (menuItem.Items == null)
                        continue;
                    // Only the second level of menu items is recoloured, and every child of a
                    // top-level item must be a MenuItem because the foreach casts each one.
                    foreach (MenuItem subItem in menuItem.Items)
                    {
                        subItem.Background = new SolidColorBrush(Config.Theme.Menu_Background);
                        subItem.BorderBrush = new SolidColorBrush(Config.Theme.Menu_Background);
                        subItem.Foreground = new SolidColorBrush(Config.Theme.Menu_Foreground);
                    }
                }
            }

            //刷新视图
            CtrDataConvert.ChangeTheme();
        }

        /// <summary>
        /// Owner window for the dialogs and tips opened here; it stays null until the container
        /// sets it.
        /// </summary>
        public Window Host { get; set; }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 加载脚本函数列表
        /// </summary>
        private void LoadFunctionList()
        {
            funList = ReflectManager.GetFunctionsAll(typeof(MangoScriptLib.TraceFunctionLibrary));
        }


        /// <summary>
        /// 加载文件
        /// </summary>
        public void LoadFile()
        {
            // Cancelling the dialog changes nothing; a read error from ReadAllBytes is not caught
            // here and reaches the caller.
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                byte[] data = System.IO.File.ReadAllBytes(openFileDialog.FileName);
                Add(data);
            }
        }
        /// <summary>
        /// Same as the dialog version but for a path the caller already has; read errors also reach
        /// the caller.
        /// </summary>
        public void LoadFile(string filepath)
        {
            byte[] data = System.IO.File.ReadAllBytes(filepath);
            Add(data);
        }


        /// <summary>
        /// 从文本加载数据
        /// </summary>
        public void LoadData()
        {
            // WinHexStrToBytes is shown modally with Host as owner; only an OK result, read
            // through Value of the nullable dialog result, adds its bytes.
            WinHexStrToBytes win = new WinHexStrToBytes();
            win.Owner = Host;
            if (win.ShowDialog().Value)
            {
                Add(win.Data);
            }
        }

        /// <summary>
        /// Shortcut for callers that already hold bytes; like the other loaders it goes through
        /// Add, so the bytes start a new section.
        /// </summary>
        public void LoadData(byte[] data)
        {
            Add(data);
        }

        /// <summary>
        /// 更新ID和位置
        /// </summary>
        private void UpdatePos_and_Id(bool isAddUndo = true)
        {
            //加载Id
            int id = 0;
            //加载位置
            int pos = 0;
            // Walks rows in display order. Each data row gets a running number and
            // "offset/length", where offset is the sum of earlier row lengths in the same section;
            // a section row resets both counters, and text rows are passed over. Example: section,
            // 4 bytes, empty row, 6 bytes, section, 2 bytes gives "1." 0/4, "2." N/A, "3." 4/6,
            // then "1." 0/2.
            foreach (var item in HexHost.Items)
            {
                CvrtHexLine line = item as CvrtHexLine;
                if (line is CvrtHexLine)
                {
                    line.txtId.Text = (++id).ToString() + ".";
                    // A row with no data shows N/A and adds nothing to the offset, but still takes
                    // a number.
                    if (line.Data != null)
                    {
                        line.txtPostion.Text = pos.ToString() + "/" + line.Data.Length.ToString();
                        pos = pos + line.Data.Length;
                    }
                    else
                    {
                        line.txtPostion.Text = "N/A";
                    }

                }
                else if (item is CvrtSectionLine)
                {
                    id = 0;//进行分节
                    pos = 0;
                }

            }

            // Undo and Redo pass false because they manage the snapshot lists themselves; every
            // other caller records the new layout here. IsSaved is cleared in either case, so
            // callers that have just loaded a file must set it back afterwards.
            if (isAddUndo) {
                //记录更改列表
                AddUndoLst();
            }

            //设置
            IsSaved = false;
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="data"></param>
        public void Add(byte[] data)
        {
            // Each call puts a fresh section header in front of the new row, so the row is
            // numbered "1." at offset 0 whatever came before; AddData instead appends to the last
            // section.
            CvrtHexLine line = new CvrtHexLine(funList);
            // Both hooks are attached before the row is listed: the event lets the row be split at
            // its cursor and the callback refreshes the conversion view when bytes are selected.
            line.Hex3EnterKeyDown += P_Hex3EnterKeyDown;
            line.DoDataSelect = ShowConvertValue;
            line.LoadData(data);
            CvrtSectionLine session = new CvrtSectionLine();
            session.DisplayTitle("<结构>");
            HexHost.Items.Add(session);
            HexHost.Items.Add(line);

            UpdatePos_and_Id();
        }

        /// <summary>
        /// 添加节
        /// </summary>
        public void AddSecion(string title)
        {
            // The header goes at the end, so rows added later with AddData are numbered from 1
            // under it.
            CvrtSectionLine session = new CvrtSectionLine();
            session.DisplayTitle(title);
            HexHost.Items.Add(session);
            UpdatePos_and_Id();
        }


        /// <summary>
        /// Unlike Add, no header is inserted, so the row continues the numbering and offsets of the
        /// last section.
        /// </summary>
        public void AddData(byte[] data)
        {
            CvrtHexLine line = new CvrtHexLine(funList);
            line.Hex3EnterKeyDown += P_Hex3EnterKeyDown;
            line.DoDataSelect = ShowConvertValue;
            line.LoadData(data); 
            HexHost.Items.Add(line);
            UpdatePos_and_Id();
        }

        /// <summary>
        /// 在所选行前添加新的数据行
        /// </summary>
        public void AddBefore()
        {
            //插入的位置
            int index = HexHost.SelectedIndex;
            // The row is only wired and inserted once the hex dialog returns OK; cancelling leaves
            // the list untouched and records no snapshot.
            CvrtHexLine cvrt = new CvrtHexLine(funList);
            var flag = updateCvrtData(cvrt);

            if (!flag)
            {
                return;
            }
            cvrt.Hex3EnterKeyDown += P_Hex3EnterKeyDown;
            cvrt.DoDataSelect = ShowConvertValue;

            // SelectedIndex is -1 with no selection, so the row then goes first; otherwise it
            // takes the selected row's place and pushes that row down.
            if (index == -1)
            {
                //没有选择位置，默认插入到第一个位置
                HexHost.Items.Insert(0, cvrt);
            }
            else
            {
                HexHost.Items.Insert(index, cvrt);
            }
            UpdatePos_and_Id();
        }
        /// <summary>
        /// 在所选行后添加新的数据行
        /// </summary>
        public void AddAfter()
        {
            //插入的位置
            int index = HexHost.SelectedIndex;
            CvrtHexLine cvrt = new CvrtHexLine(funList);
          
            var flag = updateCvrtData(cvrt);

            if (!flag)
            {
                return;
            }
            cvrt.Hex3EnterKeyDown += P_Hex3EnterKeyDown;
            cvrt.DoDataSelect = ShowConvertValue;
            // With nothing selected the index is -1, so index + 1 puts the row at position 0, the
            // same place AddBefore uses.
            HexHost.Items.Insert(index + 1, cvrt);
            UpdatePos_and_Id();
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="cvrt"></param>
        /// <returns></returns>
        private bool updateCvrtData(CvrtHexLine cvrt)
        {
            //数据部分
            WinHexStrToBytes win = new WinHexStrToBytes();
            // Returns false on cancel without touching the row, so UpdateData keeps the old bytes;
            // on OK the row's bytes are replaced by the dialog's.
            win.Owner = Host;
            if (win.ShowDialog().Value)
            {
                cvrt.LoadData(win.Data);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 回车键
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void P_Hex3EnterKeyDown(object s, EventArgs e)
        {
            //回车向下分割
            CvrtHexLine hex = HexHost.SelectedItem as CvrtHexLine;
            // SelectedItem is used rather than the sender, so the row must already be selected;
            // ListBoxItem_PreviewMouseDown makes a press inside a row select it.
            if (hex is CvrtHexLine)
            {
                // The selection is set from offset 0 with the cursor position as length, and
                // SplitArry then cuts the row around that selection; if that yields no bytes,
                // SplitArry shows a tip and changes nothing.
                hex.hexCore.SelectDataByLength(0, hex.hexCore.SelectionStart);
                SplitArry();
            }
            else
            {
                NTips.Show(Host, "请选择要操作的行。", 3000);
            }
        }

        /// <summary>
        /// 按固定的字节数分解数据
        /// </summary>
        /// <param name="count"></param>
        public void InsertByCount(int count)
        {
            CvrtHexLine hex = HexHost.SelectedItem as CvrtHexLine;
            if (hex is CvrtHexLine)
            {
                // Exceptions from selecting count bytes or from splitting are shown in a message
                // box instead of propagating.
                try
                {
                    hex.hexCore.SelectDataByLength(0, count);                
                    SplitArry();
                }
                catch (Exception ex)
                {
                    NMessageBox.Show(Host, "数据分解错误：" + ex.Message, title: "NetAnalyzer提示");
                }
            }
            else
            {
                NTips.Show(Host, "请选择要操作的行。", 3000);
            }
        }

        /// <summary>
        /// 默认以数据长度分解
        /// </summary>
        public void SplitData()
        {
            CvrtHexLine hex = HexHost.SelectedItem as CvrtHexLine;
            if (hex is CvrtHexLine)
            {
                // An existing selection is split as it is; only when nothing is selected does the
                // span from 0 to the cursor become the selection, as in P_Hex3EnterKeyDown.
                var data = hex.hexCore.GetSelectData();
                if(data == null || data.Length == 0)
                {
                    hex.hexCore.SelectDataByLength(0, hex.hexCore.SelectionStart);
                }
                SplitArry();
            }
            else
            {
                NTips.Show(Host, "请选择要操作的行。", 3000);
            }
            
        }

        /// <summary>
        /// 选择数据插入到前面
        /// </summary>
        public void InsertBefore()
        {
            int index = HexHost.SelectedIndex;
            CvrtHexLine line = HexHost.SelectedItem as CvrtHexLine;
            if (line is CvrtHexLine)
            {

                //先判断输入的是否合法
                var arry = line.hexCore.GetSelectData();
                if (arry == null || arry.Length == 0)
                {
                    NTips.Show(Host, "数据为空，不能进行分解。", 3000);
                    return;
                }

                // The selection must leave at least one byte in the row: with 8 bytes, a selection
                // starting at 0 of length 8 gives 8 >= 8 and is refused.
                if (line.hexCore.SelectionStart+arry.Length>=line.Data.Length)
                {
                    NTips.Show(Host, "选择了全部的数据，分解异常。", 3000);
                    return;
                }

                //添加的数字在前面
                var pos = line.hexCore.SelectionStart;
                // Only a head slice can be moved up; a selection starting later is refused even if
                // its length is valid.
                if (pos != 0)
                {
                    NTips.Show(Host, "选择数据的数据必须从0开始。", 3000);
                    return;
                }

                // The row keeps the bytes after the selection and the selected head becomes a new
                // row at the row's old index, so it appears above: 8 bytes with bytes 0..2
                // selected leave 5 bytes here and 3 in the new row.
                var len = line.hexCore.SelectionLength;
                var other = line.Data.Skip(len);
                line.LoadData(other.ToArray());

                //插入数据行
                CvrtHexLine cvrt = new CvrtHexLine(funList);
                cvrt.Hex3EnterKeyDown += P_Hex3EnterKeyDown;
                cvrt.DoDataSelect = ShowConvertValue;
                cvrt.LoadData(arry);
                HexHost.Items.Insert(index, cvrt);
            }
            else
            {
                NTips.Show(Host, "不是有效的数据操作项。", 3000);
                return;
            }

            UpdatePos_and_Id();
        }
        /// <summary>
        /// 选择数据插入到后面
        /// </summary>
        public void InsertAfter()
        {
            int index = HexHost.SelectedIndex;
            CvrtHexLine line = HexHost.SelectedItem as CvrtHexLine;
            if (line is CvrtHexLine)
            {

                //先判断输入的是否合法
                var arry = line.hexCore.GetSelectData();
                if (arry == null || arry.Length == 0)
                {
                    NTips.Show(Host, "数据为空，不能进行分解。", 3000);
                    return;
                }

                var pos = line.hexCore.SelectionStart;
                var len = line.hexCore.SelectionLength;
                // The selection must run to the last byte: with 8 bytes, start 5 and length 3 pass
                // because 5 + 3 is not below 8, while length 2 is refused.
                if (len==0||pos + len < line.Data.Length)
                {
                    NTips.Show(Host, "选择数据的数据必须到结束。", 3000);
                    return;
                }

                // The row keeps the bytes before the selection and the selected tail goes into a
                // new row just below it; a selection of the whole row passes the check and leaves
                // this row with no bytes.
                var other = line.Data.Take(pos);
                line.LoadData(other.ToArray());

                //插入数据行
                CvrtHexLine cvrt = new CvrtHexLine(funList);
                cvrt.Hex3EnterKeyDown += P_Hex3EnterKeyDown;
                cvrt.DoDataSelect = ShowConvertValue;
                cvrt.LoadData(arry);
                HexHost.Items.Insert(index + 1, cvrt);
            }
            else
            {
                NTips.Show(Host, "不是有效的数据操作项。", 3000);
                return;
            }

            UpdatePos_and_Id();
        }



        /// <summary>
        /// 数据切割有效
        /// </summary>
        public void SplitArry()
        {
            int index = HexHost.SelectedIndex;
            CvrtHexLine line = HexHost.SelectedItem as CvrtHexLine;
            if (!(line is CvrtHexLine))
            {
                NTips.Show(Host, "不是有效的数据操作项。", 3000);
                return;
            }

            int start = line.hexCore.SelectionStart;
            var mid = line.hexCore.GetSelectData();
            var len = mid == null ? 0 : mid.Length;

            // The check keeps the Take and Skip below from working on a selection reported beyond
            // the row's end.
            if (mid == null || len == 0 || start + len > line.Data.Length)
            {
                NTips.Show(Host, "选择的数据为空或者是异常。", 3000);
                return;
            }

            // The row is cut into head, selection and tail; for example 10 bytes at index 5 with
            // start 3 and length 4 give head bytes 0..2, middle 3..6 and tail 7..9.
            var arrry1 = line.Data.Take(start).ToArray();
            var arrry2 = line.Data.Skip(start + len).ToArray();

            //光标插入偏移量
            int addLine = 0;

            // The head row is inserted at the current index, which pushes the original row down by
            // one; addLine counts the rows now sitting from index onward that the tail must
            // follow.
            if (arrry1.Length != 0)
            {
                CvrtHexLine cvrt = new CvrtHexLine(funList);
                cvrt.Hex3EnterKeyDown += P_Hex3EnterKeyDown;
                cvrt.DoDataSelect = ShowConvertValue;
                cvrt.LoadData(arrry1);
                HexHost.Items.Insert(index, cvrt);
                addLine++;
            }

            // The original row object is reused for the middle bytes rather than replaced.
            if (mid.Length != 0)
            {
                line.LoadData(mid);
                addLine++;
            }

            if (arrry2.Length != 0)
            {
                CvrtHexLine cvrt = new CvrtHexLine(funList);
                cvrt.Hex3EnterKeyDown += P_Hex3EnterKeyDown;
                cvrt.DoDataSelect = ShowConvertValue;
                cvrt.LoadData(arrry2);
                // Continuing the example: head at 5, original row at 6, addLine is 2, so the tail
                // goes to 7; with start 0 there is no head, addLine is 1 and the tail lands at 6,
                // straight after the row at 5.
                HexHost.Items.Insert(index + addLine, cvrt);
            }

            UpdatePos_and_Id();
        }

        /// <summary>
        /// 和前行进行合并
        /// </summary>
        public void MergePrev()
        {
            ///当前索引
            int startIndex = HexHost.SelectedIndex;
            CvrtHexLine currentItem = HexHost.SelectedItem as CvrtHexLine;
            if (!(currentItem is CvrtHexLine))
            {
                NTips.Show(Host, "不是有效的数据行,请选择数据行进行合并。", 3000);
                return;
            }



            //查找要合并的对象
            CvrtHexLine mergeLine;
            while (true)
            {
                // Walks upward past text rows until it meets a data row, stops with a tip at a
                // section header, and gives up on reaching index 0 without examining that row.
                startIndex--;
                if (startIndex <= 0)
                {
                    NTips.Show(Host, "无可用数据。", 3000);
                    return;
                }
                if (HexHost.Items[startIndex] is CvrtSectionLine)
                {
                    NTips.Show(Host, "已经到达该节边界，无法进行合并。", 3000);
                    return;
                }

                mergeLine = HexHost.Items[startIndex] as CvrtHexLine;
                if (mergeLine is CvrtHexLine)
                {
                    break;
                }
            }

            //找到可以合并得近的数据块并进行合并

            if (mergeLine is CvrtHexLine)
            {
                //合并数据并删除被合并的行
                List<byte> list = mergeLine.Data.ToList();
                // Bytes are joined in display order, earlier row first; the combined bytes stay in
                // the selected row and the earlier row is removed, so [01 02] above [03] becomes
                // [01 02 03] in the selected row.
                list.AddRange(currentItem.Data);
                currentItem.LoadData(list.ToArray());
                HexHost.Items.Remove(mergeLine);
            }
            else
            {
                NTips.Show(Host, "前一个不是有效的数据项目。", 3000);
            }

            //更新索引
            UpdatePos_and_Id();
        }

        /// <summary>
        /// 和后行进行合并
        /// </summary>
        public void MergeNext()
        {
            ///当前索引
            int startIndex = HexHost.SelectedIndex;
            CvrtHexLine currentItem = HexHost.SelectedItem as CvrtHexLine;
            if (!(currentItem is CvrtHexLine))
            {
                NTips.Show(Host, "不是有效的数据行,请选择数据行进行合并。", 3000);
                return;
            }

            //查找要合并的对象
            CvrtHexLine mergeLine;
            while (true)
            {
                // Walks downward past text rows; reaching the last index ends the search with a
                // tip, and a section header blocks the merge so rows of different sections are
                // never joined.
                if (startIndex == -1 || startIndex == HexHost.Items.Count - 1)
                {
                    NTips.Show(Host, "无可用数据。", 3000);
                    return;
                }
                startIndex++;
                if (HexHost.Items[startIndex] is CvrtSectionLine)
                {
                    NTips.Show(Host, "已经到达该节边界，无法进行合并。", 3000);
                    return;
                }
                mergeLine = HexHost.Items[startIndex] as CvrtHexLine;
                if (mergeLine is CvrtHexLine)
                {
                    break;
                }
            }
            //找到可以合并得近的数据块并进行合并

            if (mergeLine is CvrtHexLine)
            {
                //合并数据并删除被合并的行
                List<byte> list = currentItem.Data.ToList();
                // Here the selected row's bytes come first and the later row is removed: [01]
                // above [02 03] gives [01 02 03] in the selected row.
                list.AddRange(mergeLine.Data);
                currentItem.LoadData(list.ToArray());
                HexHost.Items.Remove(mergeLine);
            }
            else
            {
                NTips.Show(Host, "前一个不是有效的数据项目。", 3000);
            }

            //更新索引
            UpdatePos_and_Id();
        }

        /// <summary>
        /// 复制数据
        /// </summary>
        public void CopyData()
        {
            CvrtHexLine selectLine = HexHost.SelectedItem as CvrtHexLine;
            if (!(selectLine is CvrtHexLine))
            {
                NTips.Show(Host, "不是有效的数据行,请选择数据行进行合并。", 3000);
                return;
            }

            string text = "";
            if (selectLine.Data != null && selectLine.Data.Length != 0)
            {
                // Bytes are formatted by FormatTools.RawDataFormat; a row with no bytes, or text
                // that formats to empty, leaves the clipboard as it was.
                text = FormatTools.RawDataFormat(selectLine.Data);
            }
            if (string.IsNullOrEmpty(text)) return;
            try
            {
                System.Windows.Forms.Clipboard.SetText(text);

            }
            catch (Exception)
            {
                // If the first SetText throws, for instance when another program holds the
                // clipboard open, pending window messages are processed and the call is tried once
                // more; a second failure is not caught.
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Clipboard.SetText(text);
            }
        }

        /// <summary>
        /// 复制结果
        /// </summary>
        public void CopyValue()
        {
            CvrtHexLine selectLine = HexHost.SelectedItem as CvrtHexLine;
            if (!(selectLine is CvrtHexLine))
            {
                NTips.Show(Host, "不是有效的数据行,请选择数据行进行合并。", 3000);
                return;
            }

            string text = "";

            // Copies the shown conversion result, not the bytes.
            text = selectLine.txtValue.Text;

            if (string.IsNullOrEmpty(text)) return;
            try
            {
                System.Windows.Forms.Clipboard.SetText(text);

            }
            catch (Exception)
            {
                System.Windows.Forms.Application.DoEvents();
                // Same single retry as in CopyData.
                System.Windows.Forms.Clipboard.SetText(text);
            }
        }

        /// <summary>
        /// 复制方案描述
        /// </summary>
        public void CopyContent()
        {
            CvrtHexLine selectLine = HexHost.SelectedItem as CvrtHexLine;
            if (!(selectLine is CvrtHexLine))
            {
                NTips.Show(Host, "不是有效的数据行,请选择数据行进行合并。", 3000);
                return;
            }

            string text = "";

            // Copies the row's description text, which MeunNormal_Click and MeunNUM_Click fill
            // with the conversion used.
            text = selectLine.txtContent.Text;

            if (string.IsNullOrEmpty(text)) return;
            try
            {
                System.Windows.Forms.Clipboard.SetText(text);

            }
            catch (Exception)
            {
                System.Windows.Forms.Application.DoEvents();
                // Same single retry as in CopyData.
                System.Windows.Forms.Clipboard.SetText(text);
            }
        }

        /// <summary>
        /// 删除行
        /// </summary>
        public void Delete()
        {

            if (HexHost.SelectedItem == null)
            {
                NTips.Show(Host, "请先选取要删除的对象！", 3000);
                return;
            }

            if (NMessageBox.Show(Host, "是否确定删除？", button: NMessageButton.YesNo) == NDialogResult.Yes)
            {
                if (HexHost.SelectedItem != null)
                {
                    // Whatever row type is selected is removed, section and text rows included,
                    // and the rows are renumbered afterwards.
                    HexHost.Items.Remove(HexHost.SelectedItem);
                }
            }

            UpdatePos_and_Id();
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        public void UpdateData()
        {
            CvrtHexLine cvrt = HexHost.SelectedItem as CvrtHexLine;
            if (!(cvrt is CvrtHexLine))
            {
                NTips.Show(Host, "不是有效的可操作数据。", 3000);
                return;
            }


            // Only a row that already holds bytes asks for confirmation; any answer other than No
            // goes on to the hex dialog.
            if (cvrt.Data != null && cvrt.Data.Length != 0)
            {
                var result = NMessageBox.Show(Host, "当前所选的节点已经存在数据，如果执行将会覆盖现有数据，造成数据混乱，确定重新添加数据？", button: NMessageButton.YesNo);
                if (result == NDialogResult.No)
                {
                    return;
                }
            }

            if (!updateCvrtData(cvrt))
            {
                return;
            }

            UpdatePos_and_Id();
        }

        /// <summary>
        /// 添加描述文本
        /// </summary>
        public void InserText()
        {
            // SelectedIndex + 1 places the text row below the selection, or first when nothing is
            // selected (-1 + 1 = 0).
            HexHost.Items.Insert(HexHost.SelectedIndex + 1, new CvrtTextLine());
        }

        /// <summary>
        /// 添加节
        /// </summary>
        public void InserSessionLine()
        {
            HexHost.Items.Insert(HexHost.SelectedIndex + 1, new CvrtSectionLine());
            // Renumbering is needed because the new header restarts numbering and offsets for the
            // rows below it.
            UpdatePos_and_Id();
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void Clear()
        {
            if (!IsSaved)
            {
                var re = NMessageBox.Show(Host, "当前方案没有保存，是否保存？", button: NMessageButton.YesNoCancle);
                if (re == NDialogResult.Yes)
                {
                    // Answering Yes saves first and stops if SaveProject returns false, so the
                    // rows are kept when the save dialog is cancelled.
                    if (!SaveProject()) return;
                }
                else if (re == NDialogResult.No)
                {
                    return;
                }
            }

            // Snapshots are dropped along with the rows, so nothing from before the clear can be
            // undone.
            undoList.Clear();
            redoList.Clear();
            HexHost.Items.Clear();
        }

        /// <summary>
        /// 常规转换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MeunNormal_Click(object sender, RoutedEventArgs e)
        {

            Control ctr = sender as Control;
            CvrtHexLine line = HexHost.SelectedItem as CvrtHexLine;
            if (line is CvrtHexLine)
            {
                // The sender's Tag must be one of the keys ConvertValue switches on; the same
                // string is written as the row's description.
                string value = ConvertValue(line.Data, ctr.Tag.ToString());
                line.txtContent.Text = ctr.Tag.ToString();
                line.ShowResult(value);
            }

        }

        /// <summary>
        /// 数字相关转换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MeunNUM_Click(object sender, RoutedEventArgs e)
        {
            Control ctr = sender as Control;
            // Tag holds two flags as "a/b": a of 1 means unsigned and b of 1 means high byte
            // first, so "1/0" reads unsigned with the low byte first; the description text is
            // built from the same two flags.
            var args = ctr.Tag.ToString().Split(new char[] { '/' });
            CvrtHexLine line = HexHost.SelectedItem as CvrtHexLine;
            if (line is CvrtHexLine)
            {
                string value = ConvertValue(line.Data, "NUM", args[0] == "1", args[1] == "1");
                line.txtContent.Text = "整数 " + (args[1] == "1" ? "高" : "低") + "字节在前," + (args[0] == "1" ? "无" : "有") + "符号。";
                line.ShowResult(value);
            }

        }

        /// <summary>
        /// 代码脚本路径
        /// </summary>
        public string CodePath { get; set; }
        /// <summary>
        /// Works for both a Fluent ribbon button and a menu item: the clicked Header is taken as a
        /// file name inside Config.MangoScriptDir, stored in CodePath, and the selected row is
        /// converted with the SCRIPT case, which reads CodePath.
        /// </summary>
        public void Btn_Click(object sender, RoutedEventArgs e)
        {

            Fluent.Button ctr = sender as Fluent.Button;
            if (ctr is Fluent.Button)
            {
                // A null header yields only the directory path followed by a backslash.
                CodePath = Config.MangoScriptDir + "\\" + ctr.Header?.ToString();
                CvrtHexLine line = HexHost.SelectedItem as CvrtHexLine;
                if (line is CvrtHexLine)
                {
                    string value = ConvertValue(line.Data, "SCRIPT");
                    line.ShowResult(value);
                }
            }
            else
            {
                MenuItem item = sender as MenuItem;
                if (item is MenuItem)
                {
                    CodePath = Config.MangoScriptDir + "\\" + item.Header.ToString();
                    CvrtHexLine line = HexHost.SelectedItem as CvrtHexLine;
                    if (line is CvrtHexLine)
                    {
                        string value = ConvertValue(line.Data, "SCRIPT");
                        line.ShowResult(value);
                    }
                }
            }

        }

        /// <summary>
        /// 转换数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="cvrType"></param>
        /// <param name="IsUnSingle"></param>
        /// <param name="IsAntitone"></param>
        /// <returns></returns>
        public string ConvertValue(byte[] data, string cvrType, bool IsUnSingle = false, bool IsAntitone = false)
        {
            // Null data returns an empty string before any FormatTools call.
            if (data == null) return "";

            string[] values = null;
            switch (cvrType)
            {
                case "NUM":
                    // SetSeq stores the signedness and byte order inside FormatTools before
                    // PopInfoNumbic uses them, so these two calls must stay in this order.
                    FormatTools.SetSeq(IsUnSingle, IsAntitone);
                    values = FormatTools.PopInfoNumbic(data);
                    break;
                case "IPv4":
                    values = FormatTools.PopIPAddress(data);
                    break;
                case "TXT":
                    values = FormatTools.PopString(data);
                    break;
                case "BIN":
                    values = FormatTools.PopBinString(data);
                    break;
                case "GZIP":
                    values = FormatTools.PopGzip(data);
                    break;
                case "UGZIP":
                    values = FormatTools.PopUnGzip(data);
                    break;
                case "SCRIPT":
                    // The script path reaches PopCodeTree only through the
                    // FormatTools.FenlerenCodePath field, so CodePath must be set, as Btn_Click
                    // does, before SCRIPT is requested.
                    FormatTools.FenlerenCodePath = CodePath;
                    values = FormatTools.PopCodeTree(data);
                    break;
            }

            // Each Pop method returns an array whose third element is what this method returns; a
            // cvrType matching no case leaves values null and this index throws.
            return values[2];

        }

        /// <summary>
        /// 代码转换
        /// </summary>
        /// <param name="code"></param>
        public void DoRunCode(string code)
        {
            CvrtHexLine line = HexHost.SelectedItem as CvrtHexLine;
            if (line is CvrtHexLine)
            {
                // The "=" is added here, so callers such as ConvertClick pass the code without it.
                line.RunCode("=" + code);
            }
            else
            {
                NTips.Show(Host, "不是有效的数据操作行。", 3000);
            }
        }

        /// <summary>
        /// 分割数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeunInserBefore_Click(object sender, RoutedEventArgs e)
        {
            // The menu item for inserting before splits around the selection through SplitArry
            // instead of calling InsertBefore.
            SplitArry();
        }

        /// <summary>
        /// 插入后一行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeunInserAfter_Click(object sender, RoutedEventArgs e)
        {
            InsertAfter();
        }

        /// <summary>
        /// 合并行（前）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeunMergeBefore_Click(object sender, RoutedEventArgs e)
        {
            MergePrev();
        }

        /// <summary>
        /// 合并行（后）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeunMeregAfter_Click(object sender, RoutedEventArgs e)
        {
            MergeNext();
        }

        /// <summary>
        /// 添加行（前）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeunAddBefore_Click(object sender, RoutedEventArgs e)
        {
            AddBefore();
        }

        /// <summary>
        /// 添加行（后）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeunAddAfter_Click(object sender, RoutedEventArgs e)
        {
            AddAfter();
        }

        /// <summary>
        /// 复制计算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeunCopyValue_Click(object sender, RoutedEventArgs e)
        {
            CopyValue();
        }

        /// <summary>
        /// 复制方案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeunCopyContent_Click(object sender, RoutedEventArgs e)
        {
            CopyContent();
        }

        /// <summary>
        /// 复制数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeunCopyData_Click(object sender, RoutedEventArgs e)
        {
            CopyData();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeunDelete_Click(object sender, RoutedEventArgs e)
        {
            Delete();
        }

        /// <summary>
        /// 载入数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeunLoadData_Click(object sender, RoutedEventArgs e)
        {
            UpdateData();
        }

        /// <summary>
        /// 插入节
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeunAddSession_Click(object sender, RoutedEventArgs e)
        {
            InserSessionLine();
        }

        /// <summary>
        /// 显示当前行的转换值
        /// </summary>
        private void ShowConvertValue()
        {
            try
            {
                // Reached through each row's DoDataSelect callback; only the selected bytes are
                // converted, and any exception is shown in the conversion panel rather than
                // thrown.
                CvrtHexLine hex = HexHost.SelectedItem as CvrtHexLine;
                if (hex is CvrtHexLine)
                {
                    CtrDataConvert.Convert(hex.hexCore.GetSelectData());
                }
            }
            catch (Exception ex)
            {
                CtrDataConvert.ShowErrMessage("转换失败:" + ex.Message);
            }
        }

        /// <summary>
        ///  鼠标左击选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The tunnelling preview event reaches the item before the controls inside the row, so
            // a press anywhere in the row selects it and SelectedItem matches the row being
            // edited.
            ListBoxItem ctr = (ListBoxItem)sender;
            ctr.IsSelected = true;
        }

        /// <summary>
        /// 当前打开的文件
        /// </summary>
        public string CurrProjectFilePath { get; set; }

        /// <summary>
        /// 打开方案
        /// </summary>
        public void OpenProject()
        {
            //提示保存
            if (!IsSaved)
            {
                // Yes saves first and cancels the open if that save does not complete.
                var re = NMessageBox.Show(Host, "当前方案没有保存，是否保存？", button: NMessageButton.YesNoCancle);
                if (re == NDialogResult.Yes)
                {
                    if (!SaveProject()) return;
                }
                else if (re == NDialogResult.No)
                {
                    return;
                }
            }


            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "分析数据(*.pjt)|*.pjt";
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                CurrProjectFilePath = openFileDialog.FileName;
                // The path is passed to PjtFileManager before the file is read, so it is
                // registered even if reading then fails.
                PjtFileManager.AddOrMoveFrist(CurrProjectFilePath);
                CvrtProjectModel model = Tools.ReadByXML<CvrtProjectModel>(openFileDialog.FileName);
                // After the rows are rebuilt, UpdatePos_and_Id numbers them and records the loaded
                // layout as the newest undo snapshot; it also clears IsSaved, which is why IsSaved
                // is set to true only after it.
                SetProjectModel(model);

                //追加记录
                UpdatePos_and_Id();

                //重置状态
                IsSaved = true;
            }
        }

        /// <summary>
        /// Same steps and order as OpenProject, for a path the caller has already chosen.
        /// </summary>
        public void OpenProjectByFilePath(string filePath)
        {
            //提示保存
            if (!IsSaved)
            {
                var re = NMessageBox.Show(Host, "当前方案没有保存，是否保存？", button: NMessageButton.YesNoCancle);
                if (re == NDialogResult.Yes)
                {
                    if (!SaveProject()) return;
                }
                else if (re == NDialogResult.No)
                {
                    return;
                }
            }

            CurrProjectFilePath = filePath;
            PjtFileManager.AddOrMoveFrist(CurrProjectFilePath);
            CvrtProjectModel model = Tools.ReadByXML<CvrtProjectModel>(CurrProjectFilePath);
            SetProjectModel(model);

            //追加记录
            UpdatePos_and_Id();

            //重置状态
            IsSaved = true;
        }

        /// <summary>
        /// 设置方案模型
        /// </summary>
        /// <param name="p"></param>
        private void SetProjectModel(CvrtProjectModel p)
        {
            // All rows are replaced and rebuilt in stored order; data rows get the same hooks as
            // rows created by the editing methods.
            HexHost.Items.Clear();
            foreach (var item in p.ProjectItems)
            {
                switch (item.DataType)
                {
                    case CvrtProjectType.Text:
                        CvrtTextLine text = new CvrtTextLine();
                        text.txtLine.Text = item.Content;
                        HexHost.Items.Add(text);
                        break;
                    case CvrtProjectType.Section:
                        CvrtSectionLine sLine = new CvrtSectionLine();
                        sLine.DisplayTitle(item.SectionText);
                        HexHost.Items.Add(sLine);
                        break;
                    case CvrtProjectType.Data:
                        CvrtHexLine line = new CvrtHexLine(funList);
                        line.Hex3EnterKeyDown += P_Hex3EnterKeyDown;
                        line.DoDataSelect = ShowConvertValue;
                        line.LoadData(item.Data);
                        line.txtValue.Text = item.Data_Value;
                        // The code line goes into both the value box's Tag, which GetProjectModel
                        // saves back, and the drop-down text; an empty code line selects the W
                        // icon, any other value the function icon.
                        line.txtValue.Tag = line.txtDrop_code.Text = item.Data_CodeLine;
                        line.txtContent.Text = item.Data_Content;
                        line.btnRunEval.Icon = item.Data_CodeLine == "" ? AutoIcon.W : AutoIcon.Function;
                        HexHost.Items.Add(line);
                        break;
                }
            }

        }

        /// <summary>
        /// 另存方案
        /// </summary>
        /// <returns></returns>
        public bool SaveProjectAsNew()
        {

            var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "分析数据(*.pjt)|*.pjt";
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Writes a copy to the chosen file without changing CurrProjectFilePath or
                // IsSaved.
                CvrtProjectModel model = GetProjectModel();
                Tools.WriteByXML<CvrtProjectModel>(model, saveFileDialog.FileName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 保存方案
        /// </summary>
        /// <returns></returns>
        public bool SaveProject()
        {
            // File.Exists returns false for a null path, so a project never saved, or whose file
            // has since gone, goes through the dialog; otherwise the current file is overwritten.
            if (!System.IO.File.Exists(CurrProjectFilePath))
            {
                var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                saveFileDialog.Filter = "分析数据(*.pjt)|*.pjt";
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    CvrtProjectModel model = GetProjectModel();
                    Tools.WriteByXML<CvrtProjectModel>(model, saveFileDialog.FileName);
                    CurrProjectFilePath = saveFileDialog.FileName;
                    IsSaved = true;
                    return true;
                }
                return false;
            }
            else
            {
                CvrtProjectModel model = GetProjectModel();
                Tools.WriteByXML<CvrtProjectModel>(model, CurrProjectFilePath);
                IsSaved = true;
                return true;
            }
        }

        /// <summary>
        /// 从当前的窗体获取方案模型
        /// </summary>
        /// <returns></returns>
        private CvrtProjectModel GetProjectModel()
        {
            CvrtProjectModel result = new CvrtProjectModel();
            // Each row is tested against the three row types one by one, and a row of any other
            // type is left out of the model. Section text is read from txtRealSection, while
            // SetProjectModel writes it back through DisplayTitle. A null Tag on the value box is
            // stored as an empty code line, which gives the W icon on reopening.
            foreach (var item in HexHost.Items)
            {
                var textLine = item as CvrtTextLine;
                if (textLine is CvrtTextLine)
                {
                    result.ProjectItems.Add(new CvrtProjectItemModel() { DataType = CvrtProjectType.Text, Content = textLine.txtLine.Text });
                }

                var secLine = item as CvrtSectionLine;
                if (secLine is CvrtSectionLine)
                {
                    result.ProjectItems.Add(new CvrtProjectItemModel() { DataType = CvrtProjectType.Section, SectionText = secLine.txtRealSection.Text });
                }

                var hexLine = item as CvrtHexLine;
                if (hexLine is CvrtHexLine)
                {
                    result.ProjectItems.Add(new CvrtProjectItemModel()
                    {
                        DataType = CvrtProjectType.Data,
                        Data = hexLine.Data,
                        Data_CodeLine = hexLine.txtValue.Tag == null ? "" : hexLine.txtValue.Tag.ToString(),
                        Data_Content = hexLine.txtContent.Text,
                        Data_Value = hexLine.txtValue.Text
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// 记载撤销
        /// </summary>
        private void AddUndoLst()
        {         
            // The snapshot is taken after the change, so the list's last entry describes the
            // layout now on screen; with StepCount at 50 the 51st push removes the oldest.
            CvrtProjectModel model = GetProjectModel();
            undoList.Add(model);

            if (undoList.Count > StepCount)
            {
                undoList.RemoveAt(0);
            }
        }

        /// <summary>
        /// 记载恢复
        /// </summary>
        private void AddRedoLst()
        {
            // Captures the layout being undone, capped at StepCount the same way.
            CvrtProjectModel model = GetProjectModel();
            redoList.Add(model);

            if (redoList.Count > StepCount)
            {
                redoList.RemoveAt(0);
            }
        }

        /// <summary>
        /// 撤销
        /// </summary>
        public void Undo()
        {
            // The newest snapshot is the current layout, so undo needs one before it.
            if (undoList.Count < 2) return;

            // The current layout is pushed onto redo before it is replaced, so Redo can return to
            // it. Its snapshot leaves undo, and the one before it is restored and stays as the
            // current layout.
            AddRedoLst();
            // Example: undo holds A, B, C with C on screen; after this step redo ends with C, undo
            // holds A and B, and B is shown.
            undoList.RemoveAt(undoList.Count - 1);
            CvrtProjectModel model = undoList[undoList.Count - 1];

            SetProjectModel(model);

            // false keeps UpdatePos_and_Id from pushing B again, but it still renumbers the rows
            // and clears IsSaved.
            UpdatePos_and_Id(false);
        }

        /// <summary>
        /// 恢复
        /// </summary>
        public void Redo()
        {
            if (redoList.Count == 0) return;

            // Continuing the example: Redo takes C off redo, shows it and pushes it, so undo is A,
            // B, C again.
            CvrtProjectModel model = redoList[redoList.Count - 1];
            redoList.Remove(model);

            SetProjectModel(model);
            // The restored layout is pushed onto undo as the newest snapshot, as an edit's is.
            AddUndoLst();

            // false because AddUndoLst has already recorded this layout.
            UpdatePos_and_Id(false);
        }


        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeunUndo_Click(object sender, RoutedEventArgs e)
        {
            Undo();
        }

        /// <summary>
        /// 恢复
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeunRedo_Click(object sender, RoutedEventArgs e)
        {
            Redo();
        }

        /// <summary>
        /// 快捷键撤销和恢复
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HexHost_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Z and Ctrl+Y are caught in the preview phase anywhere inside the list, and
            // other modifiers held with Control still match; Handled is not set, so the focused
            // control still receives the key.
            if ((e.KeyboardDevice.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control && e.Key == Key.Z)
            {
                Undo();
            }
            else if ((e.KeyboardDevice.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control && e.Key == Key.Y)
            {
                Redo();
            }

        }

        /// <summary>
        /// 重新运行命令行
        /// </summary>
        public void RunCmdLine()
        {
            // Asks every data row, in display order, to rerun its own command line; section and
            // text rows are skipped.
            foreach (var item in HexHost.Items)
            {
                if (item is CvrtHexLine)
                {
                    CvrtHexLine line = item as CvrtHexLine;
                    line.RunCmdLine();
                }
            }
        }

        public void BuilderCode()
        {
        }

        /// <summary>
        /// 显示所选行的转换值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HexHost_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selecting a row shows the conversion of all its bytes; a later byte selection inside
            // the row narrows it through ShowConvertValue.
            CvrtHexLine hex = HexHost.SelectedItem as CvrtHexLine;
            if (hex is CvrtHexLine)
            {
                byte[] data = hex.Data;
                CtrDataConvert.Convert(data);
            }
        }

        private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops it from bubbling to the ScrollViewer, so focusing
            // or selecting a row does not make the list scroll to bring it into view.
            e.Handled = true;
        }
    }
}
