/*
 * A WPF user control that wraps an AvalonEdit editor for script files. The constructor applies
 * theme colours from Config. The Loaded handler hooks text entry so that a completion window is
 * filled from a list built from funList plus fixed keyword snippets. Folding is installed on
 * demand and re-parsed by a 2-second timer until DeleteFolding stops it. Opening and saving go
 * through CodeFileTools, with IsSaved and the Host title tracking edits. Ctrl+wheel and the Scale
 * methods change the shared Config.ConfigModel.TraceScale and then call TraceScale. StartContent
 * toggles comments: a multi-line selection is wrapped as a block, and a single line gets a line
 * prefix.
 */
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Indentation.CSharp;
using MangoScriptLib.API;
using FenlerenExpress;
using NetAnalyzer.DataTrace;
using AutoIcon = NetAnalyzer.Components.Payload.Lines.AutoIcon;
using NetAnalyzer.Unitls;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
namespace VelviVel
{
    public partial class CodeEditor : UserControl
    {
        /// <summary>
        /// One strategy instance is reused by InsertFolding and by every timer tick.
        /// </summary>
        BraceFoldingStrategy foldingStrategy = new BraceFoldingStrategy();
        /// <summary>
        /// Must be assigned before Loaded fires; IniteKeyworks returns early when it is null, and
        /// the completion list is then never built.
        /// </summary>
        public MethodModel[] funList;//函数和方法
        /// <summary>
        /// Assigned by InsertFolding and read by the timer tick and by DeleteFolding.
        /// </summary>
        FoldingManager foldingManager;
        System.Windows.Threading.DispatcherTimer foldingUpdateTimer;

        public CodeEditor()
        {
            InitializeComponent();
            // Each editor instance gets its own random file name under the temp cache directory,
            // and SaveTemp writes there.
            this.TmpCatchPath = System.IO.Path.Combine(NetAnalyzer.Unitls.Config.TmpCacheDir, System.IO.Path.GetRandomFileName());

            //主题
            if (NetAnalyzer.Unitls.Config.Common.ThemeType == ThemeType.Light)
            {
                this.txtCode.Background = Brushes.White;
            }
            else
            {
                // Dark themes use a fixed near-black background, while the foreground below always
                // comes from the theme.
                this.txtCode.Background = new SolidColorBrush(Color.FromRgb(30, 30, 30));
            }
            this.txtCode.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
            this.txtCode.Options.AllowScrollBelowDocument = true;
            this.txtCode.Options.AllowToggleOverstrikeMode = true;
            this.txtCode.Options.ConvertTabsToSpaces = true;
            this.txtCode.Options.HighlightCurrentLine = true;
            var brush = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_BackGround);
            // A chained assignment, so all four elements share the same brush instance.
            this.FindTitle.Background = this.btnFindClose.Background = this.ReplaceTitle.Background = this.btnReplaceClose.Background = brush;
            this.btnFindClose.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround);
            this.btnReplaceClose.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround);
            //右键
            this.meun.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Background);
            this.meun.BorderBrush = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Background);
            this.meun.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Menu_Foreground);

            // The find and replace panels act directly on this editor instance.
            panelFind.editor = txtCode;
            panelReplace.editor = txtCode;
            //缩放
            SetScaleMsg();
        }

        public bool IsSaved { get; set; } = true;

        /// <summary>
        /// Fires for every text change, including the Text assignment inside OpenCode. Host must
        /// already be set, and the title becomes "* " + RawTitle + " " + CurrPath.
        /// </summary>
        private void txtCode_TextChanged(object sender, EventArgs e)
        {
            IsSaved = false;
            this.Host.Title = "* " + this.Host.RawTitle + " " + this.CurrPath;
        }

        public MainWindow Host { get; set; }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded rather than in the constructor, because the template part looked up
            // below only exists once the control is templated.
            IniteTextCode();
            IniteKeyworks();
        }

        private void IniteTextCode()
        {
            // Looks up the editor's scroll viewer in its template and hides the first Rectangle
            // found inside it by setting its opacity to 0.
            var scv = this.txtCode.Template.FindName("PART_ScrollViewer", this.txtCode) as ScrollViewer;
            if (scv != null)
            {
                var rects = Tools.GetChildObjects<System.Windows.Shapes.Rectangle>(scv);
                rects[0].Opacity = 0;
            }
            //代码提示
            this.txtCode.TextArea.TextEntered += TextArea_TextEntered;
            this.txtCode.TextArea.TextEntering += TextArea_TextEntering;
        }

        public void InsertFolding()
        {
            // Indentation uses the C# strategy, built with the same options object as the editor.
            txtCode.TextArea.IndentationStrategy = new CSharpIndentationStrategy(this.txtCode.Options);
            // The manager is installed into the editor's text area and then filled once
            // immediately, so folds appear before the first tick.
            foldingManager = FoldingManager.Install(this.txtCode.TextArea);
            foldingStrategy.UpdateFoldings(foldingManager, this.txtCode.Document);

            // The timer is created only once; after DeleteFolding stops it, a later InsertFolding
            // restarts the same timer with its single Tick handler.
            if (foldingUpdateTimer == null)
            {
                foldingUpdateTimer = new System.Windows.Threading.DispatcherTimer();
                foldingUpdateTimer.Interval = TimeSpan.FromSeconds(2);
                foldingUpdateTimer.Tick += FoldingUpdateTimer_Tick;
            }
            foldingUpdateTimer.Start();
        }

        private void FoldingUpdateTimer_Tick(object sender, EventArgs e)
        {
            // Re-parses the whole document on every tick to keep fold regions in step with edits.
            this.foldingStrategy.UpdateFoldings(this.foldingManager, this.txtCode.Document);
        }

        public void DeleteFolding()
        {
            // If folding was never inserted there is no timer, so nothing is stopped or
            // uninstalled.
            if (foldingUpdateTimer == null)
                return;
            foldingUpdateTimer.Stop();
            FoldingManager.Uninstall(this.foldingManager);
        }


        public void IniteKeyworks()
        {
            if (funList == null)
                return;

            // The list is rebuilt from scratch on each call, so calling again after changing
            // funList replaces the old entries.
            AutoList = new List<AutonCompletionItem>();
            foreach (var item in this.funList)
            {
                // Each function entry inserts its name followed by its DefaultValue and uses the
                // model's string form as its description. Every item receives FindNext as its
                // callback.
                AutoList.Add(new AutonCompletionItem(item.Name, item.Name + item.DefaultValue, item+"",
                 AutoIcon.Function, FindNext));
            }

            // The fixed keyword snippets follow the functions, so in the unfiltered list functions
            // come first.
            AutoList.Add(new AutonCompletionItem("blockmain", "block main\n{\n\n}", "定义块"
              , AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("block", "block <blockname>\n{\n\n}", "定义块"
              , AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("node", "node ", "定义字段"
              , AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("case", "case ", "选项"
              , AutoIcon.Keyword, FindNext));

            AutoList.Add(new AutonCompletionItem("dim", "dim <data> = \"\";", "定义变量"
             , AutoIcon.Keyword, FindNext));

            AutoList.Add(new AutonCompletionItem("enum", "enum mtype\n{\n    case 0x00> \"选项1\", \n}", "枚举项"
             , AutoIcon.Keyword, FindNext));

            AutoList.Add(new AutonCompletionItem("title", "title \"标题\";", "块标题"
            , AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("set", "set global <dimName> as <code>;", "自定义数据设置为对应的转换内容"
          , AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("set default", "set global <dimName> as default;", "自定义数据设置为默认数据，并且不需要转换。"
        , AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("global", "global", "全局变量"
         , AutoIcon.Keyword, FindNext));
            AutoList.Add(new AutonCompletionItem("END", "END", "全局变量"
            , AutoIcon.Keyword, FindNext));


        }

        CompletionWindow completionWindow;
        private void TextArea_TextEntering(object sender, TextCompositionEventArgs e)
        {
            // Only acts while a completion window is open; completionWindow is reset to null when
            // the window closes.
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

        List<AutonCompletionItem> AutoList;
        public void AutoComplete(string keys = "")
        {
            // A single space never opens the window.
            if (keys == " ")
                return;
            this.completionWindow = new CompletionWindow(this.txtCode.TextArea);
            completionWindow.SetColor(new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background), new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground));
            IList<ICompletionData> data = this.completionWindow.CompletionList.CompletionData;
            // After ".", "=", or an explicit request (empty keys), every item is shown unfiltered.
            if (keys == "." || keys == "=" || keys == "")
            {
                foreach (AutonCompletionItem item in this.AutoList)
                {
                    data.Add(item);
                }
            }
            else
            {
                // Otherwise the list is filtered with a case-sensitive StartsWith on the typed
                // text. Each copy inserts its text minus the first character, because that
                // character is already in the document. For example, after typing "d", the "dim"
                // entry inserts "im <data> = \"\";" when IsAutoComplate is on, or just "im" when
                // it is off.
                if (System.Text.RegularExpressions.Regex.IsMatch(keys, @"\w", RegexOptions.IgnoreCase))
                {
                    foreach (AutonCompletionItem item in this.AutoList)
                    {
                        if (item.Text.StartsWith(keys))
                        {
                            data.Add(new AutonCompletionItem(item.Text,
                                  Config.ConfigModel.IsAutoComplate? item.DefaultValue.Remove(0, 1): item.Text.Remove(0, 1)
                                , item.Description.ToString(), item.Image, FindNext));
                        }
                    }
                }
            }
            // A handler is attached to each new window; on Closed it clears the field, so
            // TextEntering stops committing and the next keystroke can open a fresh window.
            this.completionWindow.Show();
            this.completionWindow.Closed += delegate (object sender, EventArgs e)
                        {
                            Console.WriteLine("完成");
                            completionWindow = null;
                        };
        }

        void TextArea_TextEntered(object sender, TextCompositionEventArgs e)
        {
            // A newline never triggers completion.
            if (e.Text == "\n")
                return;
            // Letters, ".", "=" and whitespace can start completion, but only when no window is
            // already visible. A typed space is then dropped inside AutoComplete.
            if (System.Text.RegularExpressions.Regex.IsMatch(e.Text, @"[a-zA-Z]|\.|=|\s", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                //已经显示
                if (this.completionWindow != null && this.completionWindow.IsVisible)
                    return;
                this.AutoComplete(e.Text);
            }
        }
        private void TxtCode_KeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+Shift+. opens the full unfiltered list on key release.
            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control
                  && (e.KeyboardDevice.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift
                  && e.Key == Key.OemPeriod)
            {
                this.AutoComplete();
            }
        }
        private void FindNext(string textToFind)
        {
            // The text is escaped so it is matched literally. The search always starts at the
            // document's beginning, so only the first occurrence is selected and scrolled into
            // view.
            RegexOptions options = RegexOptions.None;
            Regex regex = new Regex(Regex.Escape(textToFind), options);
            Match match = regex.Match(txtCode.Text);
            if (match.Success)
            {
                this.txtCode.Select(match.Index, match.Length);
                var loc = this.txtCode.Document.GetLocation(match.Index);
                this.txtCode.ScrollTo(loc.Line, loc.Column);
            }
        }

        public string CurrPath { get; set; }
        /// <summary>
        /// Setting Text raises TextChanged, which marks the document unsaved and sets the title.
        /// IsSaved is reset afterwards, so a freshly opened file counts as saved.
        /// </summary>
        public void OpenCode(string filepath)
        {
            this.CurrPath = filepath;
            this.txtCode.Text = CodeFileTools.R(CurrPath);
            IsSaved = true;
        }

        public void SaveScript()
        {
            // Writes to CurrPath, so OpenCode or an assignment of CurrPath must come first.
            CodeFileTools.W(CurrPath, txtCode.Text);
            IsSaved = true;
        }

        public string TmpCatchPath { get; set; }

        public void SaveTemp()
        {
            // The temporary copy leaves IsSaved untouched, so it does not count as saving the
            // script.
            CodeFileTools.W(TmpCatchPath, txtCode.Text);
        }


        /// <summary>
        /// Find and Replace each show their own panel and collapse the other, so at most one is
        /// visible at a time.
        /// </summary>
        public void Find()
        {
            grdFind.Visibility = Visibility.Visible;
            grdReplace.Visibility = Visibility.Collapsed;
        }

        public void Replace()
        {
            grdFind.Visibility = Visibility.Collapsed;
            grdReplace.Visibility = Visibility.Visible;
        }

        private void btnFindClose_Click(object sender, RoutedEventArgs e)
        {
            this.grdFind.Visibility = Visibility.Collapsed;
        }

        private void btnReplaceClose_Click(object sender, RoutedEventArgs e)
        {
            grdReplace.Visibility = Visibility.Collapsed;
        }

        public void StartContent()
        {
            //多行选择
            if (this.txtCode.SelectedText.Contains("\n"))
            {
                this.ToggleSymmetricalMarkdownFormatting("/* \n");
            }
            else
            {
                // Applies the syntax on a line-by-line basis
                this.ToggleAsymmetricMarkdownFormatting("// ");
            }
        }

        /// <summary>
        /// Inserts or remove the content on symmetrical case
        /// </summary>
        /// <param name="syntax">The syntax to toggle</param>
        private void ToggleSymmetricalMarkdownFormatting(string syntax)
        {
            // With an empty selection and the caret directly before the opening marker, the caret
            // just steps past the marker and nothing is edited.
            var selectionLength = this.txtCode.SelectionLength;
            var selectionStart = this.txtCode.SelectionStart;


            //没有选择的时候
            if (selectionLength == 0)
            {
                //说明有这个语句
                if ((this.txtCode.SelectionStart + syntax.Length) <= this.txtCode.Text.Length
                    && this.txtCode.Document.GetText(selectionStart, syntax.Length) == syntax)
                {
                    this.txtCode.SelectionStart += syntax.Length;
                    return;
                }
            }

            var reverseSyntax = syntax.ToCharArray();
            Array.Reverse(reverseSyntax);
            var reverseSyntaxString = new string(reverseSyntax);
            var selectionLengthWithSyntax = this.txtCode.SelectionLength;
            var selectionStartWithSyntax = this.txtCode.SelectionStart;
            // Widens backwards by the marker length only when that many characters exist before
            // the selection.
            if (selectionStartWithSyntax >= syntax.Length)
            {
                selectionStartWithSyntax -= syntax.Length;
                selectionLengthWithSyntax += syntax.Length;
            }

            // Widens forward only while the range stays within the document.
            if ((selectionStartWithSyntax + selectionLengthWithSyntax + syntax.Length) <= this.txtCode.Document.TextLength)
            {
                selectionLengthWithSyntax += syntax.Length;
            }

            var txt = "";
            if (selectionLengthWithSyntax > 0)
            {
                txt = this.txtCode.Document.GetText(selectionStartWithSyntax, selectionLengthWithSyntax);
            }

            // Check if selection contains the syntax
            var match = Regex.Match(txt, @"^" + Regex.Escape(syntax) + "(.*)" + Regex.Escape(reverseSyntaxString) + "$", RegexOptions.Singleline);

            if (match.Success)
            {
                txt = match.Groups[1].Value;
                this.txtCode.SelectionStart = selectionStartWithSyntax;
                this.txtCode.SelectionLength = selectionLengthWithSyntax;
                this.txtCode.SelectedText = txt;
            }
            else
            {
                // If selection does not contain the syntax - apply it
                txt = syntax + this.txtCode.SelectedText + reverseSyntaxString;
                this.txtCode.SelectedText = txt;
                this.txtCode.SelectionLength -= syntax.Length * 2;
                this.txtCode.SelectionStart += syntax.Length;
            }
        }

        /// <summary>
        /// Insert the content and split the line which do not have content
        /// </summary>
        /// <param name="markdownSyntaxToApply">The syntax to toggle</param>
        private void ToggleAsymmetricMarkdownFormatting(string markdownSyntaxToApply)
        {
            // Compares the selection with the full text of the caret's line to tell whether a
            // whole line is selected.
            var lineIsSelected = this.txtCode.SelectedText == this.txtCode.Document.GetText(this.CurrentLine);
            var isMultiLine = this.txtCode.SelectedText.Contains(Environment.NewLine);
            // When the caret is not at the line start, or the line is not wholly selected, a
            // single-line selection gets a newline inserted in front of it. The selection is then
            // shifted so it covers the original text on its new line.
            if (this.txtCode.CaretOffset != this.CurrentLine.Offset || !lineIsSelected)
            {
                if (!isMultiLine)
                {
                    this.txtCode.SelectedText = Environment.NewLine + this.txtCode.SelectedText;
                    this.txtCode.SelectionLength -= Environment.NewLine.Length;
                    this.txtCode.SelectionStart += Environment.NewLine.Length;
                }
            }

            if (this.txtCode.SelectionLength > 0)
            {
                var text = this.txtCode.SelectedText;
                var result = string.Empty;
                // Any occurrence of the prefix in the selection counts as commented, and then
                // every occurrence is removed. Otherwise the prefix is added at the start and
                // after each line break, so "a\r\nb" becomes "// a\r\n// b" on Windows.
                if (text.Contains(markdownSyntaxToApply))
                {
                    result = text.Replace(markdownSyntaxToApply, "");
                }
                else
                {
                    result = markdownSyntaxToApply + text.Replace(Environment.NewLine, Environment.NewLine + markdownSyntaxToApply);
                }
                this.txtCode.SelectedText = result;
            }
            else
            {
                // This chunck decides whether a new line is required before 'insertion'
                var line = this.txtCode.Document.GetLineByOffset(this.txtCode.CaretOffset);
                var lineText = string.Empty;
                if (line.Length != 0)
                {
                    lineText = Environment.NewLine;
                }

                this.txtCode.SelectedText = lineText + markdownSyntaxToApply;
                this.txtCode.SelectionLength = 0;
                this.txtCode.SelectionStart = this.txtCode.SelectionStart + markdownSyntaxToApply.Length + lineText.Length;
            }
        }

        /// <summary>
        /// Gets the current line
        /// </summary>
        private DocumentLine CurrentLine => this.txtCode.Document.GetLineByOffset(this.txtCode.CaretOffset);

        /// <summary>
        /// Invoked after each effective scale change, so other views can react to the shared
        /// TraceScale value.
        /// </summary>
        public TraceScaleHandler TraceScale { get; set; }

        /// <summary>
        /// Each zoom step changes the factor by 0.1.
        /// </summary>
        double ScaleSpan = 0.1;
        public void ScaleMin()
        {
            // The lower bound is tested before subtracting. A value still above 0.5 is stepped
            // once more, and the call that finds it at or below 0.5 clamps the stored value
            // without reapplying the scale or calling TraceScale.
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

        public void ScaleMax()
        {
            // The upper bound of 5 works the same way: it is checked before adding, and the
            // clamping call returns without refreshing or notifying.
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

        public void ScaleNormal()
        {
            // Resets to a scale factor of 1, then applies and notifies unconditionally.
            Config.ConfigModel.TraceScale = 1;
            SetScaleMsg();
            if (TraceScale != null)
            {
                TraceScale();
            }
        }

        //缩放事件
        private void txtCode_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Only Ctrl+wheel zooms: a positive delta zooms in, a negative one zooms out, and a
            // zero delta changes nothing but is still marked handled.
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                if (e.Delta > 0)
                {
                    ScaleMax();
                }
                else if (e.Delta < 0)
                {
                    ScaleMin();
                }
                e.Handled = true;//关闭事件传递，不执行txtpayload的ScrollViewer事件。
            }
        }

        public void SetScaleMsg()
        {
            // The same factor is applied to both axes, so text keeps its aspect ratio.
            this.scaleTxtPayload.ScaleX = Config.ConfigModel.TraceScale;
            this.scaleTxtPayload.ScaleY = Config.ConfigModel.TraceScale;
        }

        /// <summary>
        /// The context-menu handlers forward to the same Find and Replace methods and to the
        /// editor's own clipboard and selection commands.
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
            this.txtCode.Paste();
        }

        private void meunScriptCopy_Click(object sender, RoutedEventArgs e)
        {
            this.txtCode.Copy();
        }

        private void meunScriptCut_Click(object sender, RoutedEventArgs e)
        {
            this.txtCode.Cut();
        }

        private void meunScriptSelectAll_Click(object sender, RoutedEventArgs e)
        {
            this.txtCode.SelectAll();
        }

        private void MeunScriptRun_Click(object sender, RoutedEventArgs e)
        {
            // Running is delegated to the host's run button handler with null arguments, and only
            // when a host is set.
            if (Host != null)
            {
                Host.BtnRun_Click(null, null);
            }
        }
    }
}
