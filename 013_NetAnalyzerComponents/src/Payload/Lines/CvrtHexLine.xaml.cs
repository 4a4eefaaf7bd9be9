/*
 * Pairs a hex view of a byte array with an AvalonEdit expression box. Text that starts with "="
 * and ends with ";" is evaluated as a script against Data by a TraceManager, and the result
 * replaces the box text. LoadData supplies the bytes. RunCmdLine evaluates the expression. Trace
 * events and errors go through CodeInfo, which writes coloured lines to txtDrop_info and sets the
 * run button's icon. The last expression evaluated is kept in txtValue.Tag, so a double-click
 * restores it. Typing letters, "." or "=", or pressing Ctrl+Shift+., opens completion built from
 * funList.
 */
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using MangoScriptLib;
using MangoScriptLib.API;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace NetAnalyzer.Components.Payload.Lines
{
    /// <summary>
    /// Callback signature with no arguments, used for DoDataSelect.
    /// </summary>
    public delegate void DoHander();
    public delegate void Hex3EnterKeyDown(object sender, EventArgs e);

    /// <summary>
    /// CvrtHexLine.xaml 的交互逻辑
    /// </summary>
    public partial class CvrtHexLine : UserControl
    {
        /// <summary>
        /// Read once by IniteKeyworks, so assigning a new array later does not change the
        /// completion list.
        /// </summary>
        public MethodModel[] funList;
        TraceManager traceManager = new TraceManager();
        List<AutonCompletionItem> AutoList;
        /// <summary>
        /// Points to the open completion window, or is null. It is reset to null when the window
        /// closes, and the typing handlers check it.
        /// </summary>
        CompletionWindow completionWindow;
        /// <summary>
        /// 构造
        /// </summary>
       public CvrtHexLine(MethodModel[] methods)
        {
            InitializeComponent();
            // Must be set before IniteKeyworks, which iterates it.
            funList = methods;
            ChangeTheme();
            hexCore.HexEditor3KeyDown += HexCore_HexEditor3KeyDown;
            //完善表达式解析组件
            traceManager.IsSafe = true;
            traceManager.EventTraceLog += TraceManager_EventTraceLog;
            traceManager.ParamInputEvent += TraceManager_ParamInputEvent;
            IniteTextCode();

            IniteKeyworks();
        }

        /// <summary>
        /// Raised when a script asks for input. It shows a modal prompt titled with the script's
        /// text and sets InputStr only if the user confirms, so a cancel leaves InputStr unchanged.
        /// </summary>
        private void TraceManager_ParamInputEvent(object sender, InputEventEventArgs e)
        {
            EvalRun.WinScriptInput win = new EvalRun.WinScriptInput();
            win.SetTitle(e.OutputStr);
            if(win.ShowDialog().Value)
            {
                e.InputStr = win.txtRaw.Text;
            }
        }
        /// <summary>
        /// 用户控件加载完成之后
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Evaluates any expression already in the box when the control loads, reusing the
            // lost-focus logic, which ignores its arguments.
            this.TxtValue_LostFocus(null, null);
        }
        public event Hex3EnterKeyDown Hex3EnterKeyDown;

        public void ChangeTheme()
        {
            this.Background = this.grdPanel.Background = this.txtValue.Background = this.txtId.Background = hexCore.Background = this.txtName.Background = new System.Windows.Media.SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            this.Foreground = this.txtValue.Foreground = this.txtName.Foreground = new System.Windows.Media.SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
            this.txtDrop_info.Background = this.txtDrop_code.Background = new System.Windows.Media.SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_BackGround);
            this.txtDrop_info.Foreground = this.txtDrop_code.Foreground = new System.Windows.Media.SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround);
        }
        private void HexCore_HexEditor3KeyDown(object s, System.EventArgs e)
        {
            // Raises Hex3EnterKeyDown with this control as sender, so a handler can tell which
            // line's hex editor raised the key event.
            if (this.Hex3EnterKeyDown != null)
            {
                this.Hex3EnterKeyDown.Invoke(this, new EventArgs());
            }
        }
      
        /// <summary>
        /// 数据源
        /// </summary>
        public Byte[] Data { get; private set; }
        /// <summary>
        /// 加载数据源
        /// </summary>
        /// <param name="data"></param>
       public void LoadData(Byte[]data)
        {
            // Stored so RunCmdLine can pass it to Eval. It is null until this is called.
            Data = data;
            hexCore.LoadData(data);
        }
        /// <summary>
        /// 显示结果
        /// </summary>
        /// <param name="msg"></param>
       public void ShowResult(string msg)
        {
            // Overwrites the box without evaluating and leaves Tag unchanged, so a double-click
            // still restores the last evaluated expression.
            this.txtValue.Text = msg;
        }
        /// <summary>
        /// 数据选中回调
        /// </summary>
       public DoHander DoDataSelect { get; set; }
        /// <summary>
        /// 数据选中
        /// </summary>
        private void HexCore_SelectionChanged(object sender, EventArgs e)
        {
            if (this.DoDataSelect != null) DoDataSelect.Invoke();
        }
        /// <summary>
        /// 监听手动编辑文本框
        /// </summary>
        private void TxtValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Enter evaluates. e.Handled is true only when the text had expression form, so
            // otherwise Enter still reaches the editor. Every other key resets the icon to W.
            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
               if(e.Key== Key.Return)
                {

                    btnRunEval.Icon = AutoIcon.Function;
                    bool bl = RunCmdLine();
                    e.Handled = bl;
                }
               else
                btnRunEval.Icon = AutoIcon.W;
            }
            else
                btnRunEval.Icon = AutoIcon.W;
        }

        /// <summary>
        /// 解析结果框失去焦点
        /// </summary>
        private void TxtValue_LostFocus(object sender, RoutedEventArgs e)
        {
            // Evaluates on losing focus only when the trimmed text is in expression form. The
            // result flag is not used here.
            if (txtValue.Text.Trim().StartsWith("=") && txtValue.Text.Trim().EndsWith(";"))
            {
                btnRunEval.Icon = AutoIcon.Function;
                bool bl=RunCmdLine();
            }
            // Shows the error icon whenever the box holds the "#ERR" marker after losing focus.
            if(txtValue.Text=="#ERR")
            {
                BitmapImage img = new BitmapImage(new Uri("pack://application:,,,/NetAnalyzer.Components;Component/Images/error.png", System.UriKind.Absolute));
                btnRunEval.Icon = img;
            }
        }
        private void TxtValue_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Tag holds the last expression RunCmdLine accepted, so a double-click swaps a
            // displayed result back to its source expression.
            if(txtValue.Tag!=null&&!string.IsNullOrEmpty(txtValue.Tag.ToString()))
            {
                txtValue.Text = txtValue.Tag.ToString();
            }
        }
        /// <summary>
        /// 执行一次表达式
        /// </summary>
        public bool RunCmdLine()
        {
            // The log is cleared on every call, even when the text turns out not to be an
            // expression.
            txtDrop_info.Document.Blocks.Clear();
            string cmd = txtValue.Text.Trim();
            // "=len;" qualifies. "len;" and "=len" do not, and fall through to return false with
            // the W icon.
            if (cmd.StartsWith("=")&& cmd.EndsWith(";"))
            {
                // Stores the full trimmed expression, including "=", for the double-click restore.
                txtValue.Tag = cmd;
                this.txtDrop_code.Text = cmd;
                try
                {
                    // TrimStart removes every leading "=", so "==x;" becomes "x;". The trailing
                    // ";" is kept and passed to Eval.
                    cmd = cmd.TrimStart(new char[] { '=' });
                    EvalResultModel result = traceManager.Eval(this.Data, cmd);
                    if (result == null)
                    {
                        txtValue.Text = "#ERR";
                        CodeInfo(TraceLogType.Error, "无效的MangoScript表达式");
                        return true;
                    }
                    // An empty FinalValue leaves the expression text in the box. txtContent gets a
                    // description only if it is still empty.
                    if (!string.IsNullOrEmpty(result.FinalValue))
                    {
                        this.txtValue.Text = result.FinalValue;
                        if(string.IsNullOrEmpty(txtContent.Text)) txtContent.Text = "执行自定义函数：" + cmd;
                    }
                }
                catch (Exception e)
                {
                    txtValue.Text = "#ERR";
                    CodeInfo(TraceLogType.Error, e.Message);
                }
                // Returns true whenever the text had expression form, whether evaluation succeeded
                // or not. Callers use it to mean the input was handled.
                return true;
            }
            btnRunEval.Icon = AutoIcon.W;
            return false;
        }
        /// <summary>
        /// 输出脚本日志事件
        /// </summary>
        private void TraceManager_EventTraceLog(object sender, TraceEventArgs e)
        {
            // An error-level trace puts the "#ERR" marker in the box as well as logging the
            // message.
            if (e.TraceLogType == TraceLogType.Error)
            {
                this.txtValue.Text = "#ERR";
            }
            this.CodeInfo(e.TraceLogType, e.Message);
        }
        /// <summary>
        /// 输出脚本执行过程中的日志
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        private void CodeInfo(TraceLogType type, string msg)
        {
            // Builds one log paragraph from a 10×10 icon and a 12-point prefixed message. It also
            // sets the run button icon to match the severity, so the last message logged decides
            // the icon.
            Paragraph p = new Paragraph();
            p.Margin = new Thickness(2);
            p.Padding = new Thickness(0);
            BitmapImage img = null;
            Run run = null;
            switch (type)
            {
                case TraceLogType.Error:
                    img = new BitmapImage(new Uri("pack://application:,,,/NetAnalyzer.Components;Component/Images/error.png", System.UriKind.Absolute));
                    run = new Run("[错误] " + msg);
                    p.Foreground = System.Windows.Media.Brushes.Red;
                    btnRunEval.Icon = img;
                    break;
                case TraceLogType.Warning:
                    img = new BitmapImage(new Uri("pack://application:,,,/NetAnalyzer.Components;Component/Images/warning.png", System.UriKind.Absolute));
                    run = new Run("[警告] " + msg);
                    p.Foreground = System.Windows.Media.Brushes.Orange;
                    btnRunEval.Icon = img;
                    break;
                // Covers every type other than Error and Warning. No foreground is set, so the
                // paragraph uses the document's colour.
                default://普通信息
                    img = new BitmapImage(new Uri("pack://application:,,,/NetAnalyzer.Components;Component/Images/info.png", System.UriKind.Absolute));
                    run = new Run("[信息] " + msg);
                    btnRunEval.Icon = (AutoIcon.Function);
                    break;
            }
            Image image = new Image();
            image.Width = 10; image.Height = 10; image.Source = img;
            InlineUIContainer container = new InlineUIContainer(image);
            p.Inlines.Add(container);
            run.FontSize = 12;
            p.Inlines.Add(run);
            this.txtDrop_info.Document.Blocks.Add(p);
        }

        /// <summary>
        /// Puts code in the box and evaluates it. The icon is Function when the code had expression
        /// form and W otherwise.
        /// </summary>
        public void RunCode(string code)
        {
            this.txtValue.Text = code;
            bool bl = this.RunCmdLine();
            btnRunEval.Icon= bl?AutoIcon.Function:AutoIcon.W;
        }
        /// <summary>
        /// 初始化表达式框
        /// </summary>
        void IniteTextCode()
        {
            // Looks up the editor template's scroll viewer and makes the first Rectangle inside it
            // transparent. If no scroll viewer is found, this step is skipped.
            ScrollViewer sv = txtValue.Template.FindName("PART_ScrollViewer", txtValue) as ScrollViewer;
            if (sv != null)
            {
                Rectangle rec = NetAnalyzer.Unitls.Tools.GetChildObjects<Rectangle>(sv)[0];
                rec.Opacity = 0;
            }
            // TextEntered opens completion. TextEntering commits a selection before punctuation is
            // inserted.
            txtValue.TextArea.TextEntered += TextArea_TextEntered;
            txtValue.TextArea.TextEntering += TextArea_TextEntering;
        }
        /// <summary>
        /// 解析类索引
        /// </summary>
        void IniteKeyworks()
        {
            AutoList = new List<AutonCompletionItem>();
            foreach (var item in funList)
            {
                // Each entry inserts the method name followed by its DefaultValue, and shows the
                // method's ToString as its description.
                AutoList.Add(new AutonCompletionItem(item.Name, item.Name + item.DefaultValue, item.ToString(), AutoIcon.Function));
            }
        }
       private void TextArea_TextEntering(object sender, TextCompositionEventArgs e)
        {
            // With a window open, typing a character that is not a letter or digit first commits
            // the selected entry, then lets the character through.
            if (e.Text.Length > 0 && completionWindow != null)
            {
                if (!Char.IsLetterOrDigit(e.Text[0]))
                {
                    // Whenever a non-letter is typed while the completion window is open,
                    // insert the currently selected element.
                    completionWindow.CompletionList.RequestInsertion(e);
                }
            }
        }
        /// <summary>
        /// 智能提示开始
        /// </summary>
        /// <param name="keys">当前输入内容</param>
        public void AutoComplete(string keys="")
        {
            // Completion works only when the untrimmed text starts with "=". A leading space
            // blocks it.
            if (!(this.txtValue.Text.StartsWith("=")))
                return;
           
            completionWindow = new CompletionWindow(txtValue.TextArea);
            completionWindow.SetColor(new System.Windows.Media.SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background),new System.Windows.Media.SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground));
            // provide AvalonEdit with the data:
            IList<ICompletionData> data = this.completionWindow.CompletionList.CompletionData;
            // "." or "=" lists every entry. A word character lists only entries whose Text starts
            // with keys, with the first character of the insert text removed because that letter
            // is already typed. For keys "a" and an entry "abc(x)", the text inserted at the caret
            // is "bc(x)", giving "abc(x)". An empty keys value, as from Ctrl+Shift+., matches
            // neither branch and opens an empty window.
            if(keys=="."||keys=="=")
            {
                foreach (AutonCompletionItem item in AutoList)
                    data.Add(item);
            }else if(Regex.IsMatch(keys,@"\w", RegexOptions.IgnoreCase))
            {
                foreach (AutonCompletionItem item in AutoList)
                {
                    if (item.Text.StartsWith(keys))
                    {
                        data.Add(new AutonCompletionItem(item.Text, item.DefaultValue.Remove(0,1), item.Description.ToString(), item.Image));
                    }
                }
            }
           
            completionWindow.Show();
            // Clears the field on close so the next trigger character can open a new window.
            completionWindow.Closed += delegate
            {
                completionWindow = null;
            };
        }
     
        /// <summary>
        /// 即时输入回复
        /// </summary>
        private void TextArea_TextEntered(object sender, TextCompositionEventArgs e)
        {
            if (e.Text == "\n") return;
            // Only letters, "." and "=" open completion here. Digits and "_" match \w in
            // AutoComplete but never reach it from typing.
            if (Regex.IsMatch(e.Text, @"[a-zA-Z]|\.|=", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                // While a window is visible, new trigger characters do not open a second one.
                if (completionWindow != null && completionWindow.IsVisible) return;
                AutoComplete(e.Text);
            }
        }
        private void TxtValue_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+Shift+. opens completion with empty keys.
            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift) && e.Key == Key.OemPeriod)
            AutoComplete();
        }
    }
}
