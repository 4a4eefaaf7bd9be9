/*
 * Finds and replaces text in an AvalonEdit editor. The search text and options live in static
 * fields that the constructor loads and Close saves, so they carry over to the next panel. Every
 * action builds its Regex from the checkboxes through GetRegEx. Replace swaps the selection only
 * when it is exactly one match, then calls FindNext to select the next one. Replace-all asks for
 * confirmation and rewrites every match left to right as one grouped change. The editor property
 * must be set before any button is used.
 */
using Fluent;
using ICSharpCode.AvalonEdit;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using NetAnalyzer.Unitls.UI;
using System.Windows.Media;

namespace VelviVel
{
    /// <summary>
    /// ReplacPanel.xaml 的交互逻辑
    /// </summary>
    public partial class ReplacPanel : UserControl
    {
        /// <summary>
        /// Static, so shared by every ReplacPanel; only the find text is kept, not the replace box.
        /// </summary>
        static string textToFind = "";
        static bool caseSensitive = true;
        static bool wholeWord = true;
        static bool useRegex = false;
        static bool useWildcards = false;
        static bool searchUp = false;
        public ICSharpCode.AvalonEdit.TextEditor editor { get; set; }
        public ReplacPanel()
        {
            // Must run first, since it creates the controls set below.
            InitializeComponent();

            this.txtFind2.Text = textToFind;
            this.cbCaseSensitive.IsChecked = caseSensitive;
            this.cbWholeWord.IsChecked = wholeWord;
            this.cbRegex.IsChecked = useRegex;
            this.cbWildcards.IsChecked = useWildcards;
            this.cbSearchUp.IsChecked = searchUp;

            this.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            this.btnFindNext.Background = this.btnReplace.Background= this.btnReplaceAll.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_BackGround);
            this.btnFindNext.Foreground = this.btnReplace.Foreground= this.btnReplaceAll.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround);
           
            this.txtReplace.Background = this.txtFind2.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            this.txtReplace.Foreground = this.txtFind2.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);

            this.cbCaseSensitive.Foreground = this.cbWholeWord.Foreground = this.cbRegex.Foreground = this.cbWildcards.Foreground =this.cbSearchUp.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
         
        }
        // 窗体关闭时保存设置
        public void Close()
        {
            textToFind = this.txtFind2.Text;
            caseSensitive = this.cbCaseSensitive.IsChecked == true;
            wholeWord = this.cbWholeWord.IsChecked == true;
            useRegex = this.cbRegex.IsChecked == true;
            useWildcards = this.cbWildcards.IsChecked == true;
            searchUp = this.cbSearchUp.IsChecked == true;
        }
        /// <summary>
        /// 点击查找按钮
        /// </summary>
        private void FindNext2Click(object sender, RoutedEventArgs e)
        {
            if (!FindNext(this.txtFind2.Text)) System.Media.SystemSounds.Beep.Play();
        }

        /// <summary>
        /// 点击替换按钮
        /// </summary>
        private void ReplaceClick(object sender, RoutedEventArgs e)
        {
            var regex = GetRegEx(this.txtFind2.Text);
            // Copies the selection so the pattern can be tested against it alone.
            var selectedText = editor.Text.Substring(editor.SelectionStart, editor.SelectionLength);
            var match = regex.Match(selectedText);
            bool replaced = false;
            // The match must cover the whole selection: with "cat" selected and a pattern that
            // matches only "ca", nothing is replaced.
            if (match.Success && match.Index == 0 && match.Length == selectedText.Length)
            {
                // The replacement text is inserted as typed; group references such as $1 are not
                // expanded.
                editor.Document.Replace(editor.SelectionStart, editor.SelectionLength, this.txtReplace.Text);
                replaced = true;
            }

            // Runs after the replace, so the search starts past the inserted text; the beep comes
            // only when nothing was replaced and nothing more was found.
            if (!FindNext(this.txtFind2.Text) && !replaced)
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }
        /// <summary>
        /// 点击全部替换按钮
        /// </summary>
        private void ReplaceAllClick(object sender, RoutedEventArgs e)
        {
            var r = NetAnalyzer.Unitls.UI.NMessageBox.Show(null, "确定要把所有 \"" + this.txtFind2.Text + "\" 替换为 \"" + this.txtReplace.Text + "\"?", "全部替换", NetAnalyzer.Unitls.UI.NMessageButton.OKCancel, NetAnalyzer.Unitls.UI.NMesageIcon.Question);
            if (r == NetAnalyzer.Unitls.UI.NDialogResult.OK)
            {
                // Forced left to right so matches arrive in ascending order, which the running
                // offset below relies on.
                var regex = GetRegEx(this.txtFind2.Text,true);
                // All matches come from the original text, so each replacement shifts later ones
                // by the length difference: replacing "ab" with "xyz" at 0 and 5 puts the second
                // at 6.
                int offset = 0;
                // BeginChange and EndChange wrap all replacements into one change group.
                editor.BeginChange();
                foreach (Match match in regex.Matches(editor.Text))
                {
                    editor.Document.Replace(offset + match.Index, match.Length, this.txtReplace.Text);
                    offset += this.txtReplace.Text.Length - match.Length;
                }
                editor.EndChange();
            }
        }
        /// <summary>
        /// 查找文本
        /// </summary>
        private bool FindNext(string textToFind)
        {
            var regex = GetRegEx(textToFind);
            // Forward searches start after the selection so the current hit is skipped;
            // right-to-left searches look back from SelectionStart.
            int selectFrom = regex.Options.HasFlag(RegexOptions.RightToLeft) ? editor.SelectionStart : editor.SelectionStart + editor.SelectionLength;
            var match = regex.Match(editor.Text, selectFrom);
            if (!match.Success)  // start again from beginning or end
            {
                if (regex.Options.HasFlag(RegexOptions.RightToLeft))
                    match = regex.Match(editor.Text, editor.Text.Length);
                else
                    match = regex.Match(editor.Text, 0);
            }
            if (match.Success)
            {
                // Leaving the hit selected is what lets ReplaceClick recognise it as a whole match
                // on the next click.
                editor.Select(match.Index, match.Length);
                var loc = editor.Document.GetLocation(match.Index);
                editor.ScrollTo(loc.Line, loc.Column);
            }

            return match.Success;
        }
        /// <summary>
        /// Passing leftToRight as true overrides the search-up box.
        /// </summary>
        private Regex GetRegEx(string textToFind,bool leftToRight=false)
        {
            var opt = RegexOptions.None;
            if (this.cbSearchUp.IsChecked == true && !leftToRight) opt |= RegexOptions.RightToLeft;
            // Only an explicit false adds IgnoreCase; an indeterminate box stays case sensitive.
            if (this.cbCaseSensitive.IsChecked == false) opt |= RegexOptions.IgnoreCase;

            // 用正则表达式以匹配你输入的东西
            if (this.cbRegex.IsChecked == true)
            {
                // (?!) is an empty negative lookahead that fails at every position, so callers
                // need no exception handling.
                try { return new Regex(textToFind, opt); }
                // An incomplete pattern matches nothing.
                catch (ArgumentException) { return new Regex("(?!)", opt); }
            }
            // else RegEx is our "normal" find
            string escapeRegEx = Regex.Escape(textToFind);
            // Regex.Escape yields \* and \?, which become .* and .: "a?c" turns into a.c and
            // matches "abc".
            if (this.cbWildcards.IsChecked == true)escapeRegEx = escapeRegEx.Replace("\\*", ".*").Replace("\\?", ".");
            // The \b anchors keep "cat" from matching inside "concat".
            if (this.cbWholeWord.IsChecked == true) escapeRegEx = "\\b" + escapeRegEx + "\\b";
            return new Regex(escapeRegEx, opt);
        }

        
    }
}
