/*
 * Runs find-next searches in an AvalonEdit editor and keeps the panel's options from one panel
 * instance to the next. The constructor loads the shared static fields into the controls and
 * applies theme colors. Close writes the controls back into those fields. A click or Enter builds
 * a Regex in GetRegEx from the checkboxes, then FindNext searches from the selection, wraps around
 * once, and selects and scrolls to the hit. A failed search beeps, and the editor property must be
 * set before any search.
 */
using Fluent;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace VelviVel
{
    /// <summary>
    /// FindPanel.xaml 的交互逻辑
    /// </summary>
    public partial class FindPanel : UserControl
    {
        /// <summary>
        /// Static, so these values are shared by every FindPanel and outlive a closed panel; they
        /// change only when Close runs.
        /// </summary>
        static string textToFind = "";
        static bool caseSensitive = true;
        static bool wholeWord = true;
        static bool useRegex = false;
        static bool useWildcards = false;
        static bool searchUp = false;
        public ICSharpCode.AvalonEdit.TextEditor editor { get; set; }
        public FindPanel()
        {
            // Must run first, since it creates the named controls filled in below.
            InitializeComponent();

            this.txtFind.Text = textToFind;
            this.cbCaseSensitive.IsChecked = caseSensitive;
            this.cbWholeWord.IsChecked = wholeWord;
            this.cbRegex.IsChecked = useRegex;
            this.cbWildcards.IsChecked = useWildcards;
            this.cbSearchUp.IsChecked = searchUp;

            this.btnFind.Background= this.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            this.btnFind.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.Header_ForeGround);
            
            this.txtFind.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            this.txtFind.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);

            this.cbCaseSensitive.Foreground =this.cbWholeWord.Foreground =this.cbRegex.Foreground = this.cbWildcards.Foreground = this.cbSearchUp.Foreground=new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
        }
        // 窗体关闭时保存设置
        public void Close()
        {
            textToFind = this.txtFind.Text;
            caseSensitive = this.cbCaseSensitive.IsChecked == true;
            wholeWord = this.cbWholeWord.IsChecked == true;
            useRegex = this.cbRegex.IsChecked == true;
            useWildcards = this.cbWildcards.IsChecked == true;
            searchUp = this.cbSearchUp.IsChecked == true;
        }
        /// <summary>
        /// 点击查找按钮
        /// </summary>
        private void FindNextClick(object sender, RoutedEventArgs e)
        {
            // A false result covers both no match anywhere and a pattern that does not parse.
            if (!FindNext(this.txtFind.Text)) System.Media.SystemSounds.Beep.Play();
        }

        /// <summary>
        /// 查找文本
        /// </summary>
        private bool FindNext(string textToFind)
        {
            Regex regex;
            // With the regex option on, a malformed pattern throws ArgumentException, which is
            // reported as no match.
            try { regex = GetRegEx(textToFind); }
            catch (ArgumentException) { return false; }
            // Forward searches start after the selection so the same hit is not found again; a
            // right-to-left search from SelectionStart finds only matches ending at or before it.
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
                editor.Select(match.Index, match.Length);
                // Converts the character offset to the line and column that ScrollTo needs.
                var loc = editor.Document.GetLocation(match.Index);
                editor.ScrollTo(loc.Line, loc.Column);
            }

            return match.Success;
        }
        /// <summary>
        /// Passing leftToRight as true drops the search-up option even when its box is checked.
        /// </summary>
        private Regex GetRegEx(string textToFind, bool leftToRight = false)
        {
            var opt = RegexOptions.None;
            if (cbSearchUp.IsChecked == true && !leftToRight) opt |= RegexOptions.RightToLeft;
            // Only an explicit false adds IgnoreCase; an indeterminate box leaves matching case
            // sensitive.
            if (this.cbCaseSensitive.IsChecked == false) opt |= RegexOptions.IgnoreCase;
            if (this.cbRegex.IsChecked == true) return new Regex(textToFind, opt);
            
            // else RegEx is our "normal" find
            string escapeRegEx = Regex.Escape(textToFind);
            // Regex.Escape turns * and ? into \* and \?, so these replacements make them
            // wildcards: "a*b" becomes a\*b and then a.*b, matching "ab" and "axxb".
            if (this.cbWildcards.IsChecked == true) escapeRegEx = escapeRegEx.Replace("\\*", ".*").Replace("\\?", ".");
            // The \b anchors stop "cat" from matching inside "concat".
            if (this.cbWholeWord.IsChecked == true) escapeRegEx = "\\b" + escapeRegEx + "\\b";
            return new Regex(escapeRegEx, opt);
        }

        private void txtFind_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // FindNextClick ignores its arguments, so nulls are passed.
                FindNextClick(null, null);
            }
        }
    }
}
