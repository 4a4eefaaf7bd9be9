/*
 * A WPF user control that wraps an AvalonEdit editor (txtCode) for script files, reading and
 * writing the text through CodeFileTools. Every text change clears the saved flag, and the flag is
 * shown as a warning mark on the title of the hosting LayoutDocument (Per). Typing "." or pressing
 * Ctrl+Shift+period opens a completion list built from funList. InsertFolding refreshes brace
 * folding every two seconds until DeleteFolding stops it. StartContent toggles comment markers
 * around the selection. The zoom factor lives in the shared MainWindow.ConfigModel.TraceScale, and
 * other views are told of changes through the TraceScale callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.IO;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Indentation.CSharp;
using ICSharpCode.AvalonEdit.Indentation;
using NetAnalyzer.Unitls;
using System.Text.RegularExpressions;
using MangoScriptLib.API;
using FenlerenExpress;
using ICSharpCode.AvalonEdit.Document;
using Xceed.Wpf.AvalonDock.Layout;

namespace NetAnalyzer.DataTrace
{
    /// <summary>
    /// 编辑器
    /// </summary>
    public partial class CodeEditor : UserControl
    {
        /// <summary>
        /// 主窗口
        /// </summary>
        private MainWindow host;
        /// <summary>
        /// 写的脚本方法数组
        /// </summary>
        public MethodModel[] funList;
        /// <summary>
        /// 编辑器要显示的窗口
        /// </summary>
        private LayoutDocument per;
        /// <summary>
        /// 折叠管理程序
        /// </summary>
        FoldingManager foldingManager;
        /// <summary>
        /// 更新折叠状态的程序
        /// </summary>
        DispatcherTimer foldingTimer;
        /// <summary>
        /// 折叠策略
        /// </summary>
        BraceFoldingStrategy foldingStrategy;

        /// <summary>
        /// 代码完成器
        /// </summary>
        CompletionWindow _completionWindow;

        /// <summary>
        /// 显示的文件是否已保存
        /// </summary>
        bool _isSaved = false;

        /// <summary>
        /// 当前打开文件路径
        /// </summary>
        string _currpath = null;

        /// <summary>
        /// 跟踪日志缩放委托
        /// </summary>
        TraceScaleHandler traceScale = null;

        /// <summary>
        /// 0.1缩放值
        /// </summary>
        double scaleNum = 0.1d;

        /// <summary>
        /// T构造
        /// </summary>
        public CodeEditor()
        {
            // The strategy is created once here, so InsertFolding and every timer tick use the
            // same instance.
            foldingStrategy = new BraceFoldingStrategy();

            InitializeComponent();

            // The Fluent theme gets a plain white editor background, while every other theme takes
            // the general background colour from Config.Theme.
            if (Config.Common.ThemeType == ThemeType.Fluent)
            {
                this.txtCode.Background = Brushes.White;
            }
            else
            {
                this.txtCode.Background = new SolidColorBrush(Config.Theme.General_Background);
            }

            this.txtCode.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);

            // The header strips and close buttons of the find and replace panels share one header
            // brush.
            this.FindTitle.Background = this.btnFindClose.Background = this.ReplaceTitle.Background = this.btnReplaceClose.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            this.btnFindClose.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
            this.btnReplaceClose.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);

            this.meun.Background = new SolidColorBrush(Config.Theme.Menu_Background);
            this.meun.BorderBrush = new SolidColorBrush(Config.Theme.Menu_Background);
            this.meun.Foreground = new SolidColorBrush(Config.Theme.Menu_Foreground);

            // Both panels are given this same editor, so a search or replace acts on the text of
            // txtCode.
            this.panelFind.editor = this.panelReplace.editor = this.txtCode;

            // Applies the stored zoom straight away, so a new editor opens at the scale already
            // saved in ConfigModel.
            SetScaleMsg();
        }

        /// <summary>
        /// 主窗口属性
        /// </summary>
        public MainWindow Host { get => host; set => host = value; }

        /// <summary>
        /// 当前打开文件路径属性
        /// </summary>
        public string CurrPath { get => _currpath; set => _currpath = value; }
        /// <summary>
        /// This is the name part of CurrPath. Path.GetFileName returns null for a null path, so
        /// before a file is opened the title shows only the warning mark.
        /// </summary>
        public string FileName
        {
            get
            {
                return System.IO.Path.GetFileName(_currpath);
            }
        }

        #region 代码编辑器 相关

        /// <summary>
        /// 编辑器加载时调用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditorLoad(object sender, RoutedEventArgs e)
        {
            this.Load();
        }

        /// <summary>
        /// 加载时调用
        /// </summary>
        private void Load()
        {
            // Handlers are attached on Loaded rather than in the constructor; each is detached
            // first so a repeated Loaded leaves only one subscription.
            this.txtCode.TextArea.TextEntered -= txtEditor_KeyUp;
            this.txtCode.TextArea.TextEntering -= txtEditor_KeyDown;
            this.txtCode.TextArea.TextEntered += txtEditor_KeyUp;
            this.txtCode.TextArea.TextEntering += txtEditor_KeyDown;
        }

        /// <summary>
        /// 插入折叠属性
        /// </summary>
        public void InsertFolding()
        {
            // Sets C# indentation rules, built from the editor's current options, so new lines are
            // indented to match the braces.
            txtCode.TextArea.IndentationStrategy = new CSharpIndentationStrategy(txtCode.Options);
            // Each call installs a new manager on the text area, and DeleteFolding uninstalls the
            // one stored here, so calls should alternate with DeleteFolding.
            this.foldingManager = FoldingManager.Install(txtCode.TextArea);
            //使用自己个性化定制的折叠策略
            this.foldingStrategy.UpdateFoldings(foldingManager, txtCode.Document);

            // The timer is created only once and then reused, so repeated insert and delete pairs
            // restart it without adding extra Tick handlers.
            if (foldingTimer == null)
            {
                foldingTimer = new DispatcherTimer();
                foldingTimer.Interval = TimeSpan.FromSeconds(2);
                foldingTimer.Tick += new EventHandler(TimerTick);
            }
            // From here on, folds are rebuilt every two seconds so they follow edits to the
            // document.
            foldingTimer.Start();
        }

        /// <summary>
        /// 定时器走时折叠
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerTick(object sender, EventArgs e)
        {
            //自己定制的折叠策略
            this.foldingStrategy.UpdateFoldings(foldingManager, txtCode.Document);
        }

        /// <summary>
        /// 删除折叠属性
        /// </summary>
        public void DeleteFolding()
        {
            // If InsertFolding never ran, there is no manager to uninstall and nothing to stop.
            if (this.foldingTimer == null) return;

            // The timer is stopped before uninstalling, so no tick can update a manager that has
            // already been removed.
            this.foldingTimer.Stop();
            FoldingManager.Uninstall(this.foldingManager);

        }

        /// <summary>
        /// 文本输入时调用
        /// </summary>
        void txtEditor_KeyDown(object sender, TextCompositionEventArgs e)
        {
            // This runs on TextEntering, before the typed character reaches the document, and only
            // while a completion window is open.
            if (e.Text.Length > 0 && _completionWindow != null)
            {
                // Letters and digits keep filtering the list. Any other character, such as a
                // space, "(" or ".", first inserts the highlighted entry, and then the character
                // itself is added after it.
                if (!char.IsLetterOrDigit(e.Text[0]))
                {
                    _completionWindow.CompletionList.RequestInsertion(e);
                }
            }
        }

        /// <summary>
        /// 自动完成
        /// </summary>
        public void AutoComplete()
        {
            // A new window opens at the caret on each call. Its entries are rebuilt from funList,
            // so changes to funList show up the next time the list opens.
            this._completionWindow = new CompletionWindow(txtCode.TextArea);
            IList<ICompletionData> data = this._completionWindow.CompletionList.CompletionData;

            foreach (MethodModel item in this.funList)
            {
                // Each entry carries the method's name, its default value and its ToString text
                // for display.
                data.Add(new MsCompletion(item.Name, item.DefaultValue, item.ToString()));
            }

            this._completionWindow.SetColor(new SolidColorBrush(Config.Theme.General_Background), new SolidColorBrush(Config.Theme.General_Foreground));


            this._completionWindow.Show();
            // The field is reset when the window closes, so txtEditor_KeyDown stops forwarding
            // keystrokes to a window that is gone.
            this._completionWindow.Closed += delegate
            {
                _completionWindow = null;
            };
        }

        /// <summary>
        /// 编辑器文本输入时调用
        /// </summary>
        private void txtEditor_KeyUp(object sender, TextCompositionEventArgs e)
        {
            // TextEntered fires after the dot is already in the document, so completion starts
            // right after the dot.
            if (e.Text == ".")
            {
                this.AutoComplete();
            }
        }

        /// <summary>
        /// 用户松开键盘时事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCode_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+Shift+period opens the list by hand, without typing a dot.
            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control
                && (e.KeyboardDevice.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift
                && e.Key == Key.OemPeriod)
            {
                this.AutoComplete();
            }
        }

        #endregion

        /// <summary>
        /// 设置及获取保存标识
        /// </summary>
        public bool IsSaved
        {
            get
            {
                return _isSaved;
            }

            set
            {
                // An unsaved editor shows the file name plus a warning mark on its tab. Per must
                // be assigned before the first text change or file open.
                if (!value)
                {
                    this.Per.Title = FileName + " ⚠";
                }
                else
                {
                    this.Per.Title = FileName;
                } 

                _isSaved = value;
            }
        }

        /// <summary>
        /// 当前窗口显示的东东
        /// </summary>
        public LayoutDocument Per { get => per; set => per = value; }

        private void txtCode_TextChanged(object sender, EventArgs e)
        {
            // Any edit marks the file unsaved, including setting Text from code.
            IsSaved = false;
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="filepath"></param>
        public void OpenCode(string filepath)
        {
            CurrPath = filepath;
            // Setting Text raises TextChanged, which clears the flag, so the flag is set back to
            // true only after the load.
            txtCode.Text = CodeFileTools.R(CurrPath);
            this.IsSaved = true;
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        public void SaveScript()
        {
            // Writes to CurrPath as it stands, so a path must already be set. The saved flag is
            // set only after the write call returns.
            CodeFileTools.W(this.CurrPath, this.txtCode.Text);
            this.IsSaved = true;
        }

        /// <summary>
        /// 查找
        /// </summary>
        public void Find()
        {
            // Only one of the find and replace panels is visible at a time.
            this.grdFind.Visibility = Visibility.Visible;
            this.grdReplace.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 替换
        /// </summary>
        public void Replace()
        {
            this.grdFind.Visibility = Visibility.Hidden;
            this.grdReplace.Visibility = Visibility.Visible;
        }





        /// <summary>
        /// 关闭外部查找面板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFindClose_Click(object sender, RoutedEventArgs e)
        {
            this.grdFind.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 关闭外部替换面板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReplaceClose_Click(object sender, RoutedEventArgs e)
        {
            this.grdReplace.Visibility = Visibility.Hidden;
        }



        /// <summary>
        /// 添加开始/结束内容
        /// </summary>
        public void StartContent()
        {
            // When the selection contains "/Completion.txt", the end marker is wrapped around it
            // or removed from it. Otherwise each selected line gets the start marker added or
            // removed.
            if (this.txtCode.SelectedText.Contains("/Completion.txt"))
            {
                this.ExpandRange("//右键结束");
            }
            else
            {
                this.InsertStart("//右键开始");
            }
        }

        /// <summary>
        /// 插入开始内容
        /// </summary>
        /// <param name="contentStart"></param>
        private void ExpandRange(string contentStart)
        {
            int selLength = txtCode.SelectionLength;
            int selStart = txtCode.SelectionStart;

            // With an empty selection and the marker sitting right at the caret, the caret just
            // skips past the marker and nothing is inserted.
            if (selLength == 0 && selStart + contentStart.Length <= txtCode.Text.Length)
            {
                string firstText = this.txtCode.Document.GetText(selStart, contentStart.Length);

                if (firstText == contentStart)
                {
                    txtCode.SelectionStart = txtCode.SelectionStart + contentStart.Length;
                    return;
                }
            }

            // The closing marker is the opening marker reversed, so both have the same length m.
            char[] array = contentStart.ToCharArray();
            Array.Reverse(array);
            string contentEnd = new string(array);

            selLength = txtCode.SelectionLength;
            selStart = txtCode.SelectionStart;

            // The checked range is widened backwards by m characters when there is room, to cover
            // an opening marker before the selection.
            if (selStart >= contentStart.Length)
            {
                selStart -= contentStart.Length;
                selLength += contentStart.Length;
            }

            DocumentLine line = txtCode.Document.GetLineByOffset(txtCode.CaretOffset);
            // The range is extended forwards by m more only while it stays within the caret's
            // line. Example with m = 6: a selection at 10 of length 3 becomes start 4 and length
            // 9, then, if 19 is at most the line end, length 15, which covers 4 to 19.
            if (selStart + selLength + contentStart.Length <= line.EndOffset)
            {
                selLength += contentStart.Length;
            }

            string selectText = "";
            if (selLength > 0)
                selectText = this.txtCode.Document.GetText(selStart, selLength);

            // Singleline lets "." match newlines. A match needs the range to end with the closing
            // marker and to contain the opening marker.
            Match matchExpandRange = Regex.Match(selectText, @"^(.*)" + Regex.Escape(contentStart) + "(.*)" + Regex.Escape(contentEnd) + "$",
                RegexOptions.Singleline);

            //计算结果：存在======================
            if (matchExpandRange.Success)
            {
                // The text before the start marker and the enclosed text are kept, so only both
                // markers are removed.
                selectText = matchExpandRange.Groups[1].Value + matchExpandRange.Groups[2].Value;

                // The widened range is replaced by the text without its markers, so calling again
                // on an already wrapped selection unwraps it.
                txtCode.SelectionStart = selStart;
                txtCode.SelectionLength = selLength;
                txtCode.SelectedText = selectText;
                return;
            }

            //计算结果：不存在======================
            selectText = contentStart + txtCode.SelectedText + contentEnd;
            // Setting SelectedText leaves the inserted text selected, so the next two steps narrow
            // the selection back to the original text inside the markers.
            txtCode.SelectedText = selectText;
            // The length is cut by 2m before the start moves forward by m. In this order the
            // selection stays inside the wrapped text at every step.
            txtCode.SelectionLength -= contentStart.Length * 2;
            txtCode.SelectionStart += contentStart.Length;
        }

        /// <summary>
        /// 插入开始内容
        /// </summary>
        private void InsertStart(string contentStart)
        {

            // This is true only when the selection is exactly the whole text of the caret's line.
            bool isAllSelect = txtCode.SelectedText == txtCode.Document.GetText(this.CaretLine);
            bool isContainsEnters = txtCode.SelectedText.Contains(Environment.NewLine);

            // A partial, single-line selection is first pushed onto its own line by adding a
            // newline in front of it, and the selection is then narrowed back to the original
            // text.
            if (txtCode.CaretOffset != this.CaretLine.Offset || !isAllSelect)
            {
                if (!isContainsEnters)
                {
                    txtCode.SelectedText = Environment.NewLine + txtCode.SelectedText;
                    txtCode.SelectionLength -= Environment.NewLine.Length;
                    txtCode.SelectionStart += Environment.NewLine.Length;
                }
            }

            if (txtCode.SelectionLength > 0)
            {
                string selectText = txtCode.SelectedText;
                // If the marker is already present, every occurrence in the selection is removed.
                // Otherwise the selected lines get the marker.
                if (selectText.Contains(contentStart))
                {
                    selectText = selectText.Replace(contentStart, "");
                }
                else
                {
                    // The marker is put at the start and after each newline, so every selected
                    // line begins with it.
                    selectText = contentStart + selectText.Replace(Environment.NewLine, Environment.NewLine + contentStart);
                }

                txtCode.SelectedText = selectText;
            }
            else
            {
                DocumentLine line = txtCode.Document.GetLineByOffset(txtCode.CaretOffset);

                string enter = string.Empty;
                // On an empty line the marker goes in directly. On a line with text, a newline is
                // added first so the marker starts a line of its own.
                if (line.Length != 0)
                {
                    enter = Environment.NewLine;
                }

                txtCode.SelectedText = enter + contentStart;
                // The caret ends up just after the inserted newline and marker, with nothing
                // selected.
                txtCode.SelectionLength = 0;
                txtCode.SelectionStart += contentStart.Length + enter.Length;
            }
        }

        /// <summary>
        /// 光标所在的行
        /// </summary>
        /// <returns></returns>
        private DocumentLine CaretLine
        {
            get
            {
                return txtCode.Document.GetLineByOffset(txtCode.CaretOffset);
            }
        }

        /// <summary>
        /// 跟踪脚本日志缩放事件
        /// </summary>
        public TraceScaleHandler TraceScale { get => traceScale; set => traceScale = value; }

        /// <summary>
        /// 缩小
        /// </summary>
        public void ScaleMin()
        {
            // At or below 0.5 the value is pinned to 0.5 and the method returns without refreshing
            // or notifying. The bound is checked before the step.
            if (MainWindow.ConfigModel.TraceScale <= 0.5)
            {
                MainWindow.ConfigModel.TraceScale = 0.5;
                return;
            }
            // Each step changes the zoom by 0.1, for example from 1.0 to 0.9. The value lives in
            // the shared ConfigModel, so other views read the same factor.
            MainWindow.ConfigModel.TraceScale -= scaleNum;

            this.SetScaleMsg();
            if (TraceScale != null)
            {
                // Listeners registered through TraceScale are called only after this editor has
                // applied the new value.
                TraceScale();
            }
        }

        /// <summary>
        /// 放大
        /// </summary>
        public void ScaleMax()
        {
            // At or above 5 the value is pinned to 5 and the method returns without notifying
            // anyone.
            if (MainWindow.ConfigModel.TraceScale >= 5)
            {
                MainWindow.ConfigModel.TraceScale = 5;
                return;
            }

            MainWindow.ConfigModel.TraceScale += scaleNum;
            this.SetScaleMsg();
            if (TraceScale != null)
            {
                TraceScale();
            }
        }

        /// <summary>
        /// 正常
        /// </summary>
        public void ScaleNormal()
        {
            // Resets the zoom to 1 and then notifies listeners the same way as a step does.
            MainWindow.ConfigModel.TraceScale = 1;
            SetScaleMsg();
            if (TraceScale != null)
            {
                TraceScale();
            }
        }

        /// <summary>
        /// 鼠标操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCode_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Ctrl with the wheel zooms instead of scrolling. A wheel delta of zero changes
            // nothing.
            if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (e.Delta > 0)
                {
                    ScaleMax();
                }
                else if (e.Delta < 0)
                {
                    ScaleMin();
                }

                // The event is marked handled so the editor does not scroll as well.
                e.Handled = true;
            }
        }

        /// <summary>
        ///设置缩放值
        /// </summary>
        public void SetScaleMsg()
        {
            // The same factor is applied to both axes, so the text keeps its proportions.
            codeScale.ScaleX = MainWindow.ConfigModel.TraceScale;
            codeScale.ScaleY = MainWindow.ConfigModel.TraceScale;
        }

        /// <summary>
        /// These menu handlers pass straight through to the editor's own find, replace and
        /// clipboard commands.
        /// </summary>
        private void meunScriptFind_Click(object sender, RoutedEventArgs e)
        {
            Find();
        }

        private void meunScriptReplace_Click(object sender, RoutedEventArgs e)
        {
            Replace();
        }

        private void meunScriptPaste_Click(object sender, RoutedEventArgs e)
        {
            txtCode.Paste();
        }

        private void meunScriptCopy_Click(object sender, RoutedEventArgs e)
        {
            txtCode.Copy();
        }

        private void meunScriptCut_Click(object sender, RoutedEventArgs e)
        {
            txtCode.Cut();
        }

        private void meunScriptSelectAll_Click(object sender, RoutedEventArgs e)
        {
            txtCode.SelectAll();
        }
    }
}
