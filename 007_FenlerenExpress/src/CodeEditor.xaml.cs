/*
 * Hosts a themed AvalonEdit editor for one script file: the constructor applies theme colours,
 * editor options, saved zoom and display settings, and OpenCode and SaveScript move the text
 * through CodeFileTools. The unsaved state is shown as an asterisk on the hosting AvalonDock tab
 * title, which TextChanged sets and load or save clears. On Loaded the control attaches its typing
 * handlers and rebuilds the completion list from funList plus fixed keyword snippets. Typing a
 * letter, dot, equals sign or whitespace then opens a completion window. Brace folding is
 * refreshed by a two-second timer between InsertFolding and DeleteFolding. Zoom changes a scale
 * value in the shared config, kept between 0.5 and 5, and other views are told through the
 * TraceScale delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media; 
using MangoScriptLib.API;
using System.IO;
using System.Text.RegularExpressions;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using System.Windows.Controls;
using NetAnalyzer.Components.Payload.Lines;
using NetAnalyzer.DataTrace;
using NetAnalyzer.Unitls;
using ICSharpCode.AvalonEdit.Document; 
using ICSharpCode.AvalonEdit.Folding;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Indentation.CSharp;
using ICSharpCode.AvalonEdit.Indentation;


namespace FenlerenExpress
{
    /// <summary>
    /// CodeEditor.xaml 的交互逻辑
    /// </summary>
    public partial class CodeEditor : UserControl
    {
        /// <summary>
        /// Method descriptions read by IniteKeyworks on Loaded, so they must be assigned before the
        /// control loads; each becomes a function entry whose inserted text is its Name followed by
        /// its DefaultValue.
        /// </summary>
        public MethodModel[] funList;
        /// <summary>
        /// Created by InsertFolding and released by DeleteFolding; it stays null until
        /// InsertFolding has run.
        /// </summary>
        FoldingManager foldingManager;
        BraceFoldingStrategy foldingStrategy = new BraceFoldingStrategy();

        public CodeEditor()
        {
            InitializeComponent();

            // The light theme uses a plain white background; every other theme takes the
            // configured general background colour.
            if (NetAnalyzer.Unitls.Config.Common.ThemeType == ThemeType.LightTheme)
            {
                txtCode.Background = System.Windows.Media.Brushes.White;
            }
            else
            {
                txtCode.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            }

            txtCode.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
            txtCode.Options.AllowScrollBelowDocument = true;
            txtCode.Options.AllowToggleOverstrikeMode = true;
            txtCode.Options.ConvertTabsToSpaces = true;
            txtCode.Options.HighlightCurrentLine = true;
            // The chained assignment gives all four header parts one shared brush instance.
            FindTitle.Background =
                btnFindClose.Background =
                ReplaceTitle.Background =
                btnReplaceClose.Background =
                new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_BackGround); 

            btnFindClose.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround);
            btnReplaceClose.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround);

            meun.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Background);
            meun.BorderBrush = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Background);
            meun.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Foreground);

            // The find and replace panels work directly on this editor instance.
            panelFind.editor = txtCode;
            panelReplace.editor = txtCode;
            // Applies the saved zoom and display options at once, so a newly created editor
            // matches the current config.
            SetScaleMsg();
            ConfigSet();
        }




        /// <summary>
        /// Main window that the context menu uses to run or debug; when it is null those menu items
        /// do nothing.
        /// </summary>
        public MainWindow Host { get; set; }

        bool _issaved;
        /// <summary>
        /// Setting false appends "*" to the tab title and true restores the bare file name; the
        /// setter runs even when the value is unchanged, and both branches write Per.Title, so Per
        /// must be set before the first assignment.
        /// </summary>
        public bool IsSaved
        {
            get
            {
                return _issaved;
            }
            set
            {
                if (value == false)
                {
                    Per.Title = FileName + "*";
                }
                else
                {
                    Per.Title = FileName;
                }
                _issaved = value;
            }
        }

        /// <summary>
        /// AvalonDock tab that hosts this editor; its Title shows the save state.
        /// </summary>
        public Xceed.Wpf.AvalonDock.Layout.LayoutDocument Per { get; set; }

        /// <summary>
        /// Any edit marks the file unsaved, including the text load in OpenCode.
        /// </summary>
        private void txtCode_TextChanged(object sender, EventArgs e)
        {
            IsSaved = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            IniteTextCode();
            IniteKeyworks();
        }

        void IniteTextCode()
        {
            // Looks up the template's scroll viewer and makes its first Rectangle child
            // transparent; the step is skipped when the template part is not found.
            ScrollViewer _scrollViewer = this.txtCode.Template.FindName("PART_ScrollViewer", this.txtCode) as ScrollViewer;
            if (_scrollViewer != null)
            {
                var rect = Tools.GetChildObjects<System.Windows.Shapes.Rectangle>(_scrollViewer)[0];
                rect.Opacity = 0;
            }
            // Loaded runs again each time the document tab is shown, so each handler is detached
            // first and only one subscription is left.
            txtCode.TextArea.TextEntered -= TextArea_TextEntered;
            txtCode.TextArea.TextEntering -= TextArea_TextEntering;
            txtCode.TextArea.TextEntered += TextArea_TextEntered;
            txtCode.TextArea.TextEntering += TextArea_TextEntering;
        }

        #region 代码折叠
        /// <summary>
        /// Also switches to C# indentation, installs a folding manager and runs one brace pass at
        /// once, then starts a two-second timer that repeats it; the timer is created only once and
        /// is reused on later calls.
        /// </summary>
        public void InsertFolding()
        {
            txtCode.TextArea.IndentationStrategy = new CSharpIndentationStrategy(txtCode.Options);

            foldingManager = FoldingManager.Install(txtCode.TextArea);
            foldingStrategy.UpdateFoldings(foldingManager, txtCode.Document);

            if (foldingUpdateTimer == null)
            {
                foldingUpdateTimer = new DispatcherTimer();
                foldingUpdateTimer.Interval = TimeSpan.FromSeconds(2);
                foldingUpdateTimer.Tick += FoldingUpdateTimer_Tick;
            }
            foldingUpdateTimer.Start();
        }


        DispatcherTimer foldingUpdateTimer;
        /// <summary>
        /// Reparses the braces on each tick, so folds follow edits without work on every keystroke.
        /// </summary>
        private void FoldingUpdateTimer_Tick(object sender, EventArgs e)
        {
            foldingStrategy.UpdateFoldings(foldingManager, txtCode.Document);
        }

        /// <summary>
        /// Returns early if InsertFolding never ran; otherwise the timer is stopped before the
        /// manager is uninstalled, so no later tick uses a released manager.
        /// </summary>
        public void DeleteFolding()
        {
            if (foldingUpdateTimer == null)
            {
                return;
            }

            foldingUpdateTimer.Stop();
            FoldingManager.Uninstall(foldingManager);
        }
        #endregion
       


        /// <summary>
        /// 指令和方法的集合
        /// </summary>
        List<AutonCompletionItem> AutoList;
        /// <summary>
        /// Current popup; each AutoComplete call replaces it and its Closed handler resets it to
        /// null, which is how the typing handlers tell whether one is open.
        /// </summary>
        CompletionWindow completionWindow;

        /// <summary>
        /// 初始化关键字
        /// </summary>
        public void IniteKeyworks()
        {
            // With no funList, AutoList is left as it was; otherwise the funList entries come
            // first, followed by the fixed keyword snippets.
            if (funList == null)
            {
                return;
            }
            // Rebuilt from scratch on every Loaded, so loading the control again does not
            // duplicate entries.
            AutoList = new List<AutonCompletionItem>();
            foreach (var n in funList)
            {
                AutoList.Add(new AutonCompletionItem(n.Name, n.Name + n.DefaultValue, n.ToString(), AutoIcon.Function, FindNext));
            }

            // Each keyword entry pairs the text matched against a typed prefix with the snippet
            // AutoComplete can insert and a description shown in the list.
            AutoList.Add(new AutonCompletionItem("blockmain", "block main\n{\n\n}", "定义块", AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("block", "block <blockname>\n{\n\n}", "定义块", AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("node", "node ", "定义字段", AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("case", "case ", "选项", AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("dim", "dim <data> = \"\";", "定义变量", AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("enum", "enum mtype\n{\n    case 0x00> \"选项1\", \n}", "枚举项", AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("title", "title \"<标题>\";", "块标题", AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("set", "set global <dimName> as  <code>;", "自定义数据设置为对应的转换内容", AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("set default", "set global <dimName> as default;", "自定义数据设置为默认数据，并且不需要转换。", AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("global", "global", "全局变量", AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("END", "END", "全局变量", AutoIcon.Keyword, FindNext));

        }

        void TextArea_TextEntering(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // The length check guards e.Text[0]; letters and digits leave the open list filtering.
            if (e.Text.Length > 0 && completionWindow != null)
            {
                if (!char.IsLetterOrDigit(e.Text[0]))
                {
                    // Whenever a non-letter is typed while the completion window is open,
                    // insert the currently selected element.
                    completionWindow.CompletionList.RequestInsertion(e);
                }
            }
            // Do not set e.Handled=true.
            // We still want to insert the character that was typed.
        }

        /// <summary>
        /// A lone space opens nothing. ".", "=" or an empty key lists every entry unfiltered. Any
        /// other key containing a word character lists only the entries whose Text starts with it,
        /// case-sensitively. These copies drop the first character of their insertion text because
        /// that character is already typed. Example: typing "d" matches "dim"; with IsAutoComplate
        /// it inserts "im &lt;data&gt; = \"\";", otherwise "im". Any other key, such as a tab,
        /// opens an empty list.
        /// </summary>
        public void AutoComplete(string keys = "")
        {
            if (keys == " ")
            {
                return;
            }
            completionWindow = new CompletionWindow(txtCode.TextArea);
          
            completionWindow.SetColor(new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background), new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground));

            IList<ICompletionData> data = completionWindow.CompletionList.CompletionData;
            if (keys == "." || keys == "=" || keys == "")
            {
                foreach (var n in AutoList)
                {
                    data.Add(n);
                }
            }
            else if (Regex.IsMatch(keys, @"\w", RegexOptions.IgnoreCase))
            {
                foreach (var n in AutoList)
                {
                    if (n.Text.StartsWith(keys))
                    {
                        data.Add(new AutonCompletionItem(
                            n.Text,
                            Config.ConfigModel.IsAutoComplate ? n.DefaultValue.Remove(0, 1) : n.Text.Remove(0, 1),
                            n.Description.ToString(),
                            n.Image,
                            FindNext));
                    }
                }
            }
            completionWindow.Show();
            // The Closed handler is attached after Show and resets the field, so the next typed
            // character can open a new window.
            completionWindow.Closed += (a, b) => { Console.WriteLine("完成"); completionWindow = null; };
        }

        void TextArea_TextEntered(object sender, TextCompositionEventArgs e)
        {
            // A bare "\n" never opens the list.
            if (e.Text == "\n")
            {
                return;
            }
            if (Regex.IsMatch(e.Text, @"[a-zA-Z]|\.|=|\s", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                // While a window is visible, further letters filter the existing list instead of
                // opening another window.
                if (completionWindow != null && completionWindow.IsVisible)
                {
                    return;
                }
                AutoComplete(e.Text);
            }
        }

        /// <summary>
        /// 手动添加AutoComplate
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtCode_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Ctrl+Shift+period on key release opens the full unfiltered list.
            if (((e.KeyboardDevice.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control) && ((e.KeyboardDevice.Modifiers & System.Windows.Input.ModifierKeys.Shift) == System.Windows.Input.ModifierKeys.Shift) && (e.Key == Key.OemPeriod))
            {
                //ctlr+shift+> 按键
                AutoComplete("");
            }
        }

        #region Fing & Replace

        /// <summary>
        /// 查找字符串
        /// </summary>
        /// <param name="textToFind"></param>
        private void FindNext(string textToFind)
        {
            // Escapes the text so it is matched literally and case-sensitively. Each search starts
            // from the beginning of the document, so only the first occurrence is selected and
            // scrolled to. When there is no match the selection is left unchanged. Each completion
            // entry receives this method as its callback.
            RegexOptions options = RegexOptions.None;
            Regex regex = new Regex(Regex.Escape(textToFind), options);
            var match = regex.Match(txtCode.Text);
            if (match.Success)
            {
                txtCode.Select(match.Index, match.Length);
                TextLocation textLocation = txtCode.Document.GetLocation(match.Index);
                txtCode.ScrollTo(textLocation.Line, textLocation.Column);
            }
        }

        /// <summary>
        /// 查找文字的panel
        /// </summary>
        public void Find()
        {
            // Only one of the two panels is shown at a time; opening either one collapses the
            // other.
            grdFind.Visibility = System.Windows.Visibility.Visible;
            grdReplace.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// 替换文字的panel
        /// </summary>
        public void Replace()
        {
            grdFind.Visibility = System.Windows.Visibility.Collapsed;
            grdReplace.Visibility = System.Windows.Visibility.Visible;
        }
        private void btnFindClose_Click(object sender, RoutedEventArgs e)
        {
            grdFind.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void btnReplaceClose_Click(object sender, RoutedEventArgs e)
        {
            grdReplace.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion

        #region 脚本内容

        public string CurrPath { get; set; }
        /// <summary>
        /// Derived from CurrPath, so it is null until OpenCode sets a path.
        /// </summary>
        public string FileName
        {
            get
            {
                return Path.GetFileName(CurrPath);
            }
        }

        /// <summary>
        /// 添加注释
        /// </summary>
        public void StartContent()
        {
            if (txtCode.SelectedText.Contains("\n"))
            {
                ToggleSymmetricalMarkdownFormatting("/* \n");
            }
            else
            {
                ToggleAsymmetricMarkdownFormatting("// ");
            }
        }

        public void OpenCode(string filepath)
        {
            CurrPath = filepath;
            // Assigning Text raises TextChanged, which clears IsSaved; setting it true afterwards
            // is what leaves the title without "*".
            txtCode.Text = CodeFileTools.R(CurrPath);
            IsSaved = true;
        }

        public void SaveScript()
        {
            // Writes the whole text to CurrPath, then clears the unsaved marker.
            CodeFileTools.W(CurrPath, txtCode.Text);
            IsSaved = true;
        }

        private void ToggleSymmetricalMarkdownFormatting(string syntax)
        {
            int selectionLength = txtCode.SelectionLength;

            int selectionStart = txtCode.SelectionStart;

            // With an empty selection just before an opening marker, the caret steps over the
            // marker instead of inserting another one.
            if (selectionLength == 0 &&
                selectionStart + syntax.Length <= txtCode.Text.Length &&
                txtCode.Document.GetText(selectionStart, syntax.Length) == syntax)
            {
                txtCode.SelectionStart += syntax.Length;
            }
            else
            {
                // The closing marker is the opening one reversed, so the same string drives both
                // ends.
                var syntaxChars = syntax.ToCharArray();
                Array.Reverse(syntaxChars);
                string invertedSyntax = new string(syntaxChars);

                int tmpSelectionLength = txtCode.SelectionLength;
                int tmpSelectionStart = txtCode.SelectionStart;

                // The selection is widened left by the marker length only when there is room, so
                // an already wrapped selection takes in its opening marker.
                if (tmpSelectionStart >= syntax.Length)
                {
                    tmpSelectionStart -= syntax.Length;
                    tmpSelectionLength += syntax.Length;
                }

                DocumentLine currentLine = txtCode.Document.GetLineByOffset(txtCode.CaretOffset);
                // The selection is widened right only while it stays within the caret's line, so a
                // closing marker on a later line is not pulled in.
                if (tmpSelectionStart + tmpSelectionLength + syntax.Length <= currentLine.EndOffset)
                {
                    tmpSelectionLength += syntax.Length;
                }

                string selectionWithExtendedBounds = "";
                if (tmpSelectionLength > 0)
                {
                    selectionWithExtendedBounds = txtCode.Document.GetText(tmpSelectionStart, tmpSelectionLength);
                }

                // Singleline lets (.*) span newlines; a match means the text is already wrapped,
                // so the widened range is replaced by the inner text alone.
                var match = Regex.Match(selectionWithExtendedBounds, "^" + Regex.Escape(syntax) + "(.*)" + Regex.Escape(invertedSyntax) + "$", RegexOptions.Singleline);
                if (match.Success)
                {
                    selectionWithExtendedBounds = match.Groups[1].Value;
                    txtCode.SelectionStart = tmpSelectionStart;
                    txtCode.SelectionLength = tmpSelectionLength;
                    txtCode.SelectedText = selectionWithExtendedBounds;
                }
                else
                {
                    // Wraps the selection; afterwards the selection length drops by two marker
                    // lengths and its start moves one marker length right.
                    selectionWithExtendedBounds = syntax + txtCode.SelectedText + invertedSyntax;
                    txtCode.SelectedText = selectionWithExtendedBounds;
                    txtCode.SelectionLength -= (syntax.Length * 2);
                    txtCode.SelectionStart += syntax.Length;
                }
            }
        }

        /// <summary>
        /// Unless the caret is at the line start with the whole line selected, a single-line
        /// selection is first pushed onto a new line. A non-empty selection that contains the
        /// prefix has every occurrence removed. Otherwise the prefix goes at the start and after
        /// each Environment.NewLine, so "a\r\nb" becomes "// a\r\n// b". An empty selection inserts
        /// the prefix at the caret.
        /// </summary>
        private void ToggleAsymmetricMarkdownFormatting(string markdownSyntaxToApply)
        {
            bool isWholeLineSelected = (txtCode.SelectedText == txtCode.Document.GetText(CurrentLine));
            bool isMultipleLinesSelected = txtCode.SelectedText.Contains(Environment.NewLine);

            if (!((txtCode.CaretOffset == CurrentLine.Offset) && isWholeLineSelected))
            {
                //Only if whole line is selected, format line, otherwise insert prefix on new line.
                if (!isMultipleLinesSelected)
                {
                    txtCode.SelectedText = Environment.NewLine + txtCode.SelectedText;
                    // Subtracting and then adding the newline length moves the selection past the
                    // inserted line break.
                    txtCode.SelectionLength -= Environment.NewLine.Length;
                    txtCode.SelectionStart += Environment.NewLine.Length;
                }
            }

            //New line before or behind selected text for block editing.
            if (txtCode.SelectionLength > 0)
            {
                //Block editing
                string oldText = txtCode.SelectedText;

                string newText;

                if (oldText.Contains(markdownSyntaxToApply))
                {
                    newText = oldText.Replace(markdownSyntaxToApply, "");

                }
                else
                {
                    newText = markdownSyntaxToApply + oldText
                        .Replace(Environment.NewLine, Environment.NewLine + markdownSyntaxToApply);
                }

                txtCode.SelectedText = newText;
            }
            else
            {
                string tmpLineBreak = string.Empty;
                DocumentLine currentLine = txtCode.Document.GetLineByOffset(txtCode.CaretOffset);
                // A line break goes first only on a non-empty line, so a blank line gets the
                // prefix directly; the caret then moves past everything that was inserted.
                if (currentLine.Length != 0)
                {
                    tmpLineBreak = Environment.NewLine;
                }

                txtCode.SelectedText = tmpLineBreak + markdownSyntaxToApply;
                txtCode.SelectionLength = 0;
                txtCode.SelectionStart += (markdownSyntaxToApply.Length + tmpLineBreak.Length);
            }
        }

        /// <summary>
        /// Recomputed from the caret on every read, so it follows edits made earlier in the same
        /// method.
        /// </summary>
        DocumentLine CurrentLine
        {
            get
            {
                return txtCode.Document.GetLineByOffset(txtCode.CaretOffset);
            }
        }
        #endregion

        #region 缩放

        /// <summary>
        /// 公用的缩放段落
        /// </summary>
        public TraceScaleHandler TraceScale { get; set; }

        /// <summary>
        /// Step for each zoom action: 1.0 becomes 0.9 or 1.1.
        /// </summary>
        double ScaleSpan = 0.1;
        /// <summary>
        /// 等比缩小
        /// </summary>
        public void ScaleMin()
        {
            // At or below 0.5 the value is clamped to 0.5 and nothing is reapplied or announced.
            // Otherwise it steps down, is reapplied to this editor, and TraceScale lets other
            // views that read the shared scale update.
            if (Config.ConfigModel.TraceScale <= 0.5)
            {
                Config.ConfigModel.TraceScale = 0.5;
                return;
            }
            Config.ConfigModel.TraceScale -= ScaleSpan;
            SetScaleMsg();
            if (TraceScale != null)
            {
                TraceScale();
            }
        }
        /// <summary>
        /// 等比变大
        /// </summary>
        public void ScaleMax()
        {
            // Mirrors ScaleMin: the value is clamped at 5, and below that it steps up and the
            // change is announced.
            if (Config.ConfigModel.TraceScale >= 5)
            {
                Config.ConfigModel.TraceScale = 5;
                return;
            }
            Config.ConfigModel.TraceScale += ScaleSpan;
            SetScaleMsg();
            if (TraceScale != null)
            {
                TraceScale();
            }
        }
        /// <summary>
        /// 恢复正常
        /// </summary>
        public void ScaleNormal()
        {
            // Resets the scale to 1 and always announces it, whatever the earlier value was.
            Config.ConfigModel.TraceScale = 1;
            SetScaleMsg();
            if (TraceScale != null)
            {
                TraceScale();
            }
        }

        private void txtCode_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Ctrl+wheel zooms instead of scrolling; setting Handled stops the editor from also
            // scrolling, even when Delta is zero and nothing zooms.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (e.Delta > 0)     //コンテンツの拡大
                {
                    ScaleMax();
                }
                else if (e.Delta < 0)  //コンテンツの縮小
                {
                    ScaleMin();
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// 设置显示信号缩放比例
        /// </summary>
        public void SetScaleMsg()
        {
            // Both axes get the same value, so the text scales uniformly; the value is read from
            // the shared config, so an editor that calls this follows the last zoom made anywhere.
            scaleTxtPayload.ScaleX = Config.ConfigModel.TraceScale;
            scaleTxtPayload.ScaleY = Config.ConfigModel.TraceScale;
        }
        #endregion

        #region 右键事件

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

        private void MeunScriptRun_Click(object sender, RoutedEventArgs e)
        {
            // Forwards to the host's run handler with a null sender and null arguments.
            if (Host != null)
            {
                Host.btnRun_Click(null, null);
            }
        }

        private void MeunScriptDebug_Click(object sender, RoutedEventArgs e)
        {
            // Same forwarding for debugging; it does nothing while Host is unset.
            if (Host != null)
            {
                Host.btnDebug_Click(null, null);
            }
        }

        #endregion

        #region 配置更新


        /// <summary>
        /// Copies the display options from config; it runs in the constructor and can be called
        /// again to apply changed settings.
        /// </summary>
        public void ConfigSet()
        {
            txtCode.Options.ShowSpaces = Config.ConfigModel.IsEditShowSpace;
            txtCode.Options.ShowEndOfLine = Config.ConfigModel.IsEditShowEnd;
            // This runs after the constructor's HighlightCurrentLine = true, so the config value
            // wins.
            txtCode.Options.HighlightCurrentLine = Config.ConfigModel.IsEditHightRow;
        }
        #endregion
    }
}
