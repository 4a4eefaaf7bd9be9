/*
 * One line of an interactive command console. The user types either plain data or a script
 * expression that starts with "=". The control evaluates it, prints the outcome, then freezes
 * itself and appends a fresh line to the host's panel. Plain text becomes the host's shared
 * DataStr, and later "=" expressions are evaluated by this line's TraceManager against that
 * string, with the script's log messages and input prompts routed back into this control. Output
 * blocks are prepended to txtResult, so they are written in the reverse of their display order.
 * Completion lists functions found by reflection, and Ctrl+Up/Down or the history button copy text
 * from earlier lines in the host panel by index.
 */
using System;
using System.Windows;
using System.Linq;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Documents;
using System.Collections;
using System.Collections.Generic;

using System.Text.RegularExpressions;

using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;

using MangoScriptLib;
using NetAnalyzer.Components.Payload.Lines;
using NetAnalyzer.Unitls;
using MangoScriptLib.API;
using System.Windows.Input;

namespace NetAnalyzer.Components.EvalRun
{
    /// <summary>
    /// CtrCmdLine.xaml 的交互逻辑
    /// </summary>
    public partial class CtrCmdLine : UserControl
    {
        #region 自动完成部分
        /// <summary>
        /// The open completion popup, or null when none is shown. The Closed handler in
        /// AutoComplete resets it, and the key and text handlers test it to decide whether Enter
        /// and punctuation belong to the popup.
        /// </summary>
        CompletionWindow completionWindow;
        public MethodModel[] funList;

        /// <summary>
        /// Completion entries built once from funList by IniteKeyworks. AutoComplete copies or
        /// filters these and never changes them.
        /// </summary>
        List<AutonCompletionItem> AutoList;
        #endregion

        /// <summary>
        /// Each line owns its own evaluator, so its trace and input events reach only this
        /// control's result area and dialog.
        /// </summary>
        TraceManager traceManager = new TraceManager();

        public byte[] RawData { get; internal set; }

        public CtrCmdLine()
        {
            InitializeComponent();
            
            // Every later block is inserted before FirstBlock of this document, so the newest
            // output sits at the top.
            this.txtResult.Document = new Payload.PayloadFlowDocument();
            this.txtResult.Document.LineHeight = 20;
            this.traceManager.IsSafe = true;
            // Script log messages become icon-prefixed paragraphs through CodeInfo.
            this.traceManager.EventTraceLog += new MangoScriptLib.TraceLogEventhandler(TraceManager_EventTraceLog);
            // Script requests for user input are answered through a modal dialog.
            this.traceManager.ParamInputEvent += new MangoScriptLib.InputEventHandler(TraceManager_ParamInputEvent);

            ChangeTheme();
            IniteAutoAll();
        }

        private void TraceManager_ParamInputEvent(object sender, MangoScriptLib.InputEventEventArgs e)
        {
            // The dialog is owned by the host window and titled with the script's prompt text. If
            // the user cancels, e.InputStr is left as the script supplied it.
            WinScriptInput winIput = new WinScriptInput();
            winIput.Owner = this.Host;
            winIput.SetTitle(e.OutputStr);
            if (winIput.ShowDialog().Value)
            {
                e.InputStr = winIput.txtRaw.Text;
            }
        }

        /// <summary>
        /// The code editor, the result area and the control itself share one background and one
        /// foreground, so a theme change re-applies all three.
        /// </summary>
        public void ChangeTheme()
        {
            this.txtResult.Background = this.txtCode.Background = new SolidColorBrush(Config.Theme.Header_BackGround);
            this.Background = this.txtResult.Background;

            this.txtResult.Foreground = this.txtCode.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            this.Foreground = this.txtResult.Foreground;
        }

        /// <summary>
        /// Owning window. It supplies the shared DataStr that scripts run against and the CvHost
        /// panel that holds every command line.
        /// </summary>
        public WinCmdEval Host { get; internal set; }

        #region 处理表达式的自动完成

        /// <summary>
        /// Order matters: LoadFunctionList must fill funList before IniteKeyworks iterates it.
        /// </summary>
        private void IniteAutoAll()
        {
            IniteTextCode();
            LoadFunctionList();
            IniteKeyworks();
        }

        private void IniteTextCode()
        {
            // Looks up the editor's template scroll viewer and makes its first Rectangle child
            // transparent. The hook-up of text events below runs whether or not the viewer is
            // found.
            ScrollViewer scroll = ((Control)txtCode).Template.FindName("PART_ScrollViewer", txtCode) as ScrollViewer;
            if (scroll != null)
            {
                System.Windows.Shapes.Rectangle rect_V = Tools.GetChildObjects<System.Windows.Shapes.Rectangle>(scroll)[0];
                rect_V.Opacity = 0;
            }

            this.txtCode.TextArea.TextEntered += TextArea_TextEntered;
            this.txtCode.TextArea.TextEntering += TextArea_TextEntering;
        }

        private void LoadFunctionList()
        {
            // Collects every function that reflection finds on TraceFunctionLibrary. These drive
            // the completion list.
            funList = ReflectManager.GetFunctionsAll(typeof(TraceFunctionLibrary));
            var funIcon = new BitmapImage(new Uri("pack://application:,,,/NetAnalyzer.Components;Component/Images/funct.png", UriKind.Absolute));
            foreach (MethodModel item in funList)
            {
                var aaa = new Tuple<string, ImageSource, SolidColorBrush>(item.Name, funIcon, new SolidColorBrush(Config.Theme.General_Foreground));
            }
        }

        private void IniteKeyworks()
        {
            AutoList = new List<AutonCompletionItem>();
            foreach (MethodModel item in funList)
            {
                // The insert text is the name followed by the model's DefaultValue, and the
                // description comes from the model's ToString.
                AutoList.Add(new AutonCompletionItem(item.Name, item.Name + item.DefaultValue, item.ToString(), AutoIcon.Function));
            }
        }

        private void TextArea_TextEntering(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // A read-only, already-executed line swallows all typed text.
            e.Handled = txtCode.IsReadOnly;
            if (e.Text.Length > 0 && completionWindow != null)
            {
                if (!char.IsLetterOrDigit(e.Text[0]))
                {
                    // Whenever a non-letter is typed while the completion window is open,
                    // insert the currently selected element.
                    completionWindow.CompletionList.RequestInsertion(e);
                }
            }
        }

        /// <summary>
        /// With keys ".", every function is offered. With a word character such as "a", only
        /// entries whose Text starts with "a" (case-sensitive) are added, as copies whose
        /// DefaultValue loses its first character. For any other key, no entries are added and the
        /// window is still shown.
        /// </summary>
        public void AutoComplete(string keys = "")
        {
            this.completionWindow = new CompletionWindow(this.txtCode.TextArea);
            this.completionWindow.SetColor(new SolidColorBrush(Config.Theme.General_Background), new SolidColorBrush(Config.Theme.General_Foreground));
            IList<ICompletionData> data = this.completionWindow.CompletionList.CompletionData;

            if (keys == ".")
            {
                foreach (AutonCompletionItem item in this.AutoList)
                {
                    data.Add(item);
                }
            }
            else if (Regex.IsMatch(keys, @"\w", RegexOptions.IgnoreCase))
            {
                foreach (AutonCompletionItem item in this.AutoList)
                {
                    if (item.Text.StartsWith(keys))
                    {
                        data.Add(new AutonCompletionItem(item.Text, item.DefaultValue.Remove(0, 1), item.Description.ToString(), item.Image));
                    }
                }
            }

            this.completionWindow.Show();
            // Clearing the field on close lets TextArea_TextEntered open a new popup and lets
            // Enter be swallowed again in TxtCode_PreviewKeyDown.
            this.completionWindow.Closed += delegate
            {
                this.completionWindow = null;
            };
        }

        void TextArea_TextEntered(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Completion applies only to script input, so Enter and any text not starting with "="
            // are ignored.
            if (e.Text == "\n") return;
            if (!txtCode.Text.StartsWith("=")) return;
            // Triggers on a letter, ".", "=" or two whitespace characters entered together, and
            // only when no popup is already visible.
            if (Regex.IsMatch(e.Text, @"[a-zA-Z]|\.|=|\s\s", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                if (this.completionWindow != null)
                {
                    if (this.completionWindow.IsVisible) return;
                }

                this.AutoComplete(e.Text);
            }
        }

        #endregion

        #region 处理引用编辑器返回的数据并且执行


        void TraceManager_EventTraceLog(object sender, MangoScriptLib.TraceEventArgs e)
        {
            CodeInfo(e.TraceLogType, e.Message);
        }


        /// <summary>
        /// Ctrl+Up and Ctrl+Down step offSet through earlier lines. Ctrl+Enter runs the line.
        /// </summary>
        public void TxtCode_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // A frozen line consumes every key so its text cannot change.
            if (this.txtCode.IsReadOnly)
            {
                e.Handled = true;
                return;
            }

            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.Up)
            {
                offSet--;
                OffsetDownAndUp();
                e.Handled = true;
            }
            else if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.Down)
            {
                offSet++;
                OffsetDownAndUp();
                e.Handled = true;
            }
            else
            {
                if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.Return)
                {
                    this.RunCmdLine();
                }
                
                // Without a popup, Return (including Ctrl+Return after running) is marked handled
                // so no newline is inserted. With a popup open, Return passes through to it.
                if (this.completionWindow == null)
                {
                    if (e.Key == System.Windows.Input.Key.Return)
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Always returns true. A "=" line is evaluated as script, and any other text replaces
        /// Host.DataStr as the data for later expressions.
        /// </summary>
        public bool RunCmdLine()
        {
            string datStr = txtCode.Text;
            if (datStr.StartsWith("="))  //如果输入的是脚本命令。
            {
                String scriptStr = datStr;
                try
                {
                    // A null DataStr is turned into an empty string before evaluation.
                    Host.DataStr = Host.DataStr == null ? "" : Host.DataStr;
                    // TrimStart removes every leading "=", so "==len" is evaluated as "len".
                    scriptStr = datStr.TrimStart('=');
                    EvalResultModel erm = this.traceManager.Eval(Host.DataStr, scriptStr);
                    if (erm == null)
                    {
                        CodeInfo(TraceLogType.Error, "无效的MangoScript表达式。");
                        // On a null result or an exception, the next line is pre-filled with the
                        // failed expression so it can be edited. On success the next line starts
                        // empty.
                        AddNewCmd("=" + scriptStr, false);
                        return true;
                    }

                    this.ShowResult(Host.DataStr, erm);
                    this.AddNewCmd("", false);
                }
                catch (Exception ex)
                {
                    CodeInfo(TraceLogType.Error, ex.Message);
                    AddNewCmd("=" + scriptStr, false);
                }
                finally
                {
                    // Runs after the result or error has been prepended, so the echoed expression
                    // ends up above it.
                    this.AddCode("=" + scriptStr, false);
                }

                return true;
            }
            else
            {
                Host.DataStr = datStr;
                this.AddNewCmd("", true);
                // Data lines are echoed with a separator border and get a "■" marker through
                // AddNewCmd, which sets them apart from script lines.
                this.AddCode(datStr, true);
                return true;
            }
        }


        /// <summary>
        /// Echoes a command as a 14-pt Consolas paragraph at the top of the results. With drawLine,
        /// it gets a 2-pixel OrangeRed top border and 4 pixels of padding.
        /// </summary>
        private void AddCode(string code, bool drawLine = false)
        {
            Paragraph p = new Paragraph();
            if (drawLine)
            {
                p.BorderThickness = new Thickness(0, 2, 0, 0);
                p.Padding = new Thickness(0, 4, 0, 0);
            }
            p.Margin = new Thickness(0, 0, 0, 0);
            p.BorderBrush = System.Windows.Media.Brushes.OrangeRed;
            p.Inlines.Add(new Run(code) { FontSize = 14, FontFamily = new FontFamily("Consolas") });
            if (this.txtResult.Document.Blocks.FirstBlock == null)
            {
                this.txtResult.Document.Blocks.Add(p);
            }
            else
            {
                this.txtResult.Document.Blocks.InsertBefore(this.txtResult.Document.Blocks.FirstBlock, p);
            }
        }

        /// <summary>
        /// 处理表达式的结果
        /// </summary>
        /// <param name="erm"></param>
        private void ShowResult(string rawStr,EvalResultModel erm)
        {
            // The table layout is built entirely by EvalDocumentBuilder from the raw data and the
            // evaluation result.
            Table allTable = EvalDocumentBuilder.DoResult(rawStr, erm);

            if (this.txtResult.Document.Blocks.FirstBlock == null)
            {
                this.txtResult.Document.Blocks.Add(allTable);
            }
            else
            {
                this.txtResult.Document.Blocks.InsertBefore(this.txtResult.Document.Blocks.FirstBlock, allTable);
            }
        }

        /// <summary>
        /// Errors are shown in red and warnings in orange. Any other type gets the info icon and
        /// the inherited foreground.
        /// </summary>
        private void CodeInfo(TraceLogType type, string msg)
        {
            Paragraph p = new Paragraph();
            p.Margin = new Thickness(4, 0, 0, 0);
            p.BorderBrush = System.Windows.Media.Brushes.OrangeRed;

            BitmapImage image = null;
            Run r = null;
            switch (type)
            {
                case TraceLogType.Error:
                    image = new BitmapImage(new Uri("pack://application:,,,/NetAnalyzer.Components;Component/Images/error.png", UriKind.Absolute));
                    r = new Run("[错误] " + msg);
                    p.Foreground = Brushes.Red;
                    break;
                case TraceLogType.Warning:
                    image = new BitmapImage(new Uri("pack://application:,,,/NetAnalyzer.Components;Component/Images/warning.png", UriKind.Absolute));
                    r = new Run("[警告] " + msg);
                    p.Foreground = Brushes.Orange;
                    break;
                default:
                    image = new BitmapImage(new Uri("pack://application:,,,/NetAnalyzer.Components;Component/Images/info.png", UriKind.Absolute));
                    r = new Run("[信息] " + msg);
                    break;
            }
            // A 10x10 icon is embedded inline through InlineUIContainer, ahead of the message
            // text.
            System.Windows.Controls.Image imgControl = new System.Windows.Controls.Image();
            imgControl.Width = 10;
            imgControl.Height = 10;
            imgControl.Source = image;
            InlineUIContainer controlHost = new InlineUIContainer(imgControl);
            p.Inlines.Add(controlHost);

            r.FontSize = 12;
            p.Inlines.Add(r);

            if (this.txtResult.Document.Blocks.FirstBlock == null)
            {
                this.txtResult.Document.Blocks.Add(p);
            }
            else
            {
                this.txtResult.Document.Blocks.InsertBefore(this.txtResult.Document.Blocks.FirstBlock, p);
            }
        }

        /// <summary>
        /// 添加新行，准备下一个命令
        /// </summary>
        public void AddNewCmd(string cmd,bool isData=false)
        {
            // Freezes this line: editing and focus are disabled, the buttons and input grid are
            // hidden, and the results widen to cover both grid rows.
            txtCode.IsReadOnly = true;
            this.txtCode.Focusable = false;
            this.txtCmdHead.Text = isData ? "■" : "●";
            this.btnRun.Visibility = System.Windows.Visibility.Hidden;
            this.btnGetCmdStr.Visibility = System.Windows.Visibility.Hidden;
            this.grdInputPanel.Visibility = System.Windows.Visibility.Collapsed;
            Grid.SetRow(this.txtResult, 0);
            Grid.SetRowSpan(this.txtResult, 2);

            // The new line shares this line's Host, so it sees the same DataStr and history panel.
            // Its caret is placed after the pre-filled text.
            CtrCmdLine cmdLine = new CtrCmdLine();
            cmdLine.txtCode.Text = cmd;
            cmdLine.txtCode.SelectionStart = cmdLine.txtCode.Text.Length;
            cmdLine.Host = Host;
            Host.CvHost.Children.Add(cmdLine);

            cmdLine.BringIntoView();
            // Focus is queued at Render priority so the new line has joined the panel and been
            // laid out before it is focused.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, (Action)(() => cmdLine.txtCode.Focus()));
        }

        private void BtnRun_Click(object sender, RoutedEventArgs e)
        {
            RunCmdLine();
        }
        #endregion

        #region 对输入命令的管理
        /// <summary>
        /// Index into Host.CvHost.Children used for history recall. UserControl_Loaded starts it at
        /// this line's own index.
        /// </summary>
        int offSet = 0;

        private void BtnGetCmdStr_Click(object sender, RoutedEventArgs e)
        {   
            // At index 0, the button wraps around: with three children, offSet goes from 0 to 2
            // and then to 1, so the most recent earlier line is recalled.
            if (offSet == 0)
            {
                offSet = this.Host.CvHost.Children.Count-1;
            }
            offSet--;
            OffsetDownAndUp();
        }

        /// <summary>
        /// Clamps offSet to the range 0 to Count-1, then copies that child's text. With three lines
        /// and offSet at 2, Ctrl+Up gives 1, then 0, then stays at 0, and Ctrl+Down back to 2
        /// recalls this line's own text.
        /// </summary>
        private void OffsetDownAndUp()
        {
            if (offSet < 0)
            {
                offSet = 0;
            }
            else if (offSet >= this.Host.CvHost.Children.Count)
            {
                offSet = this.Host.CvHost.Children.Count-1;
            }

            if (this.Host.CvHost.Children.Count > 1    //因为表达式的行。自已总是会存在一行。
                && this.Host.CvHost.Children.Count > offSet
                && offSet>=0)
            {
                CtrCmdLine item = this.Host.CvHost.Children[offSet] as CtrCmdLine;
                this.txtCode.Text = item.txtCode.Text;
                this.txtCode.SelectionStart = this.txtCode.Text.Length;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // When Loaded fires, this line has already been added to the panel, so Count-1 is its
            // own index.
            if (this.Host.CvHost.Children.Count > 0)
            {
                offSet = this.Host.CvHost.Children.Count - 1;
            }
        }

        #endregion
    }
}
