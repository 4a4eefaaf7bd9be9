/*
 * Implements a find bar for an AvalonEdit editor. SearchPattern turns the text box and option
 * checkboxes into a Regex. FindNext runs that Regex from the current selection, wraps once to the
 * document edge, then selects and scrolls to the hit. Option state lives in static fields shared
 * by every panel instance: the constructor reads them and Close writes the checkbox states back.
 * The editor property must be assigned before any search, because FindNext reads it directly.
 * Enter in the text box and the Find button both run the same search, which beeps when nothing
 * matches.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using System.Windows.Media;
using MangoScriptLib;
using NetAnalyzer.Unitls;
using System.Windows.Input;
using System.Media;

namespace NetAnalyzer.DataTrace
{
    /// <summary>
    /// FindPanel.xaml 的交互逻辑
    /// </summary>
    public partial class FindPanel : UserControl
    {
        public ICSharpCode.AvalonEdit.TextEditor editor { get; set; }
        /// <summary>
        /// These are static, so the values outlive a single panel and seed the next one that is
        /// created.
        /// </summary>
        static string lastSearchText = "";
        static bool lastCaseSensitive = true;
        static bool lastWholeWord = true;
        static bool lastUseRegex = false;
        static bool lastUseWildcards = false;
        static bool lastSearchUp = false;
        public FindPanel()
        {
            InitializeComponent();

            txtFind.Text = lastSearchText;
            cbCaseSensitive.IsChecked = lastCaseSensitive;
            cbWholeWord.IsChecked = lastWholeWord;
            cbRegex.IsChecked = lastUseRegex;
            cbWildcards.IsChecked = lastUseWildcards;
            cbSearchUp.IsChecked = lastSearchUp;

            // The button and the panel share one background brush taken from the current theme.
            Brush bg1 = btnFind.Background = new SolidColorBrush(Config.Theme.General_Background);
            this.Background = bg1;
            //btn 文字颜色
            btnFind.Foreground = new SolidColorBrush(Config.Theme.Header_ForeGround);
            //文本框颜色
            txtFind.Background = new SolidColorBrush(Config.Theme.General_Background);
            txtFind.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
            //CheckBox颜色
            Brush bd = cbCaseSensitive.Foreground = cbWholeWord.Foreground = cbRegex.Foreground = cbWildcards.Foreground = cbSearchUp.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
        }


        /// <summary>
        /// Only the checkbox options are persisted here. Call this when the panel is dismissed so
        /// the next instance starts with the same settings.
        /// </summary>
        public void Close()
        {
            // save options
            lastCaseSensitive = cbCaseSensitive.IsChecked == true;
            lastWholeWord = cbWholeWord.IsChecked == true;
            lastUseRegex = cbRegex.IsChecked == true;
            lastUseWildcards = cbWildcards.IsChecked == true;
            lastSearchUp = cbSearchUp.IsChecked == true;
        }


        private void btnFind_Click(object sender, RoutedEventArgs e)
        {
            string value = txtFind.Text;
            // FindNext returns false only when neither the first pass nor the wrap-around pass
            // matched.
            if (!FindNext(value))
            {
                SystemSounds.Beep.Play();
            }
        }

        private bool FindNext(string value)
        {
            Regex r = SearchPattern(value);

            // Search for matches and select if found
            Match m = r.Match(editor.Text, r.Options.HasFlag(RegexOptions.RightToLeft) ? editor.SelectionStart : editor.SelectionStart + editor.SelectionLength);
            if (!m.Success)
            {
                // If nothing was found, retry at start of document
                if (r.Options.HasFlag(RegexOptions.RightToLeft))
                {
                    // The right-to-left wrap starts again from the end of the text.
                    m = r.Match(editor.Text, editor.Text.Length);
                }
                else
                {
                    m = r.Match(editor.Text, 0);
                }
            }
            // With regex, wildcards and whole word all off, an empty search text succeeds with a
            // zero-length match at the start offset, so the selection just collapses there.
            if (m.Success)
            {
                editor.Select(m.Index, m.Length);
                // ScrollTo takes a line and column, so the character offset is converted first.
                TextLocation loc = editor.Document.GetLocation(m.Index);
                editor.ScrollTo(loc.Line, loc.Column);
            }

            return m.Success;
        }


        /// <summary>
        /// forceSearchDown drops RightToLeft even when the search-up box is checked.
        /// </summary>
        private Regex SearchPattern(string value, bool forceSearchDown = false)
        {
            RegexOptions searchOptions = RegexOptions.None;
            if (cbSearchUp.IsChecked == true && !forceSearchDown)
                searchOptions |= RegexOptions.RightToLeft;
            // Only an explicit false adds IgnoreCase; an indeterminate (null) box searches
            // case-sensitively.
            if (cbCaseSensitive.IsChecked == false)
                searchOptions |= RegexOptions.IgnoreCase;
            if (cbRegex.IsChecked == true)
            {
                // The text is used as a raw pattern, so an invalid expression makes the Regex
                // constructor throw ArgumentException.
                return new Regex(value, searchOptions);
            }
            else
            {
                string pattern = Regex.Escape(value);
                if (cbWildcards.IsChecked == true)
                    pattern = pattern.Replace("\\*", ".*").Replace("\\?", ".");
                if (cbWholeWord.IsChecked == true)
                    pattern = "\\b" + pattern + "\\b";
                return new Regex(pattern, searchOptions);
            }
        }

        private void txtFind_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter reuses the button handler; the null arguments are not read there.
                btnFind_Click(null, null);
            }
        }
    }


}
