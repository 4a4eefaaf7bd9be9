/*
 * A dialog for editing a capture filter string in an AvalonEdit editor. Choosing a protocol in the
 * combo box, typing an address or port, or clicking the direction canvas each rebuild the editor
 * text through getFillterString. This replaces any hand edits. Typing can open a completion popup
 * built from a fixed keyword list, and a non-alphanumeric key accepts the selected entry. A value
 * placed in FilterStr before the window loads is shown in the editor. On OK, FilterStr receives
 * the editor text flattened to one line.
 */
using Fluent;
using ICSharpCode.AvalonEdit.CodeCompletion;
using NetAnalyzer.Components.Filter;
using NetAnalyzer.Unitls.Arrows;
using static NetAnalyzer.Unitls.Config;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace NetAnalyzer.Components
{
    public partial class WinFilter : RibbonWindow
    {
        /// <summary>
        /// Null whenever no popup is open; the Closed handler resets it and TextArea_TextEntering
        /// checks it before use.
        /// </summary>
        CompletionWindow completionWindow;

       

        /// <summary>
        /// Completion candidates; a typed prefix of "u" offers "udp host" and "udp".
        /// </summary>
        List<string> allList = new List<string>();

        public WinFilter()
        {
            InitializeComponent();

            grdMain.Background = cvrPanel.Background = txtAddr.Background = txtFilter.Background = this.txtPort.Background = new SolidColorBrush(Theme.General_Background);
            txtAddr.Foreground = this.txtFilter.Foreground = this.txtPort.Foreground = new SolidColorBrush(Theme.General_Foreground);
            this.txt1.Foreground = this.txt2.Foreground = this.txt3.Foreground = new SolidColorBrush(Theme.General_Foreground);
            this.btnOK.Background = this.btnCancel.Background = new SolidColorBrush(Theme.Header_BackGround);
            this.btnOK.Foreground = this.btnCancel.Foreground = new SolidColorBrush(Theme.Header_ForeGround);

            allList.Add("ip host");
            allList.Add("ip");
            allList.Add("tcp host");
            allList.Add("tcp");
            allList.Add("udp host");
            allList.Add("udp");
            allList.Add("arp");
            allList.Add("icmp");
        }


        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The index is set before FilterStr is written, so any rebuild triggered by
            // SelectionChanged is overwritten and the preset filter is what remains.
            this.cbxProType.SelectedIndex = 0;

            this.txtFilter.Text = FilterStr;
        }

        private void TextArea_TextEntered(object sender, TextCompositionEventArgs e)
        {

        }

        private void BuilderList(string fristChar)
        {
            completionWindow = new CompletionWindow(txtFilter.TextArea);
            IList<ICompletionData> data = completionWindow.CompletionList.CompletionData;

            for (int i = 0; i < allList.Count; i++)
            {
                // StartsWith here is case-sensitive, so an uppercase "T" matches none of the
                // lowercase keywords.
                if (allList[i].StartsWith(fristChar))
                    data.Add(new FilterItem(allList[i]));
            }

            completionWindow.Show();
            // Clearing the field when the popup closes keeps later keystrokes from forwarding to a
            // window that is gone.
            completionWindow.Closed += delegate
            {
                completionWindow = null;
            };
        }



        private void TextArea_TextEntering(object sender, TextCompositionEventArgs e)
        {
            if (e.Text.Length > 0 && completionWindow != null)
            {
                // For example, after "tc" with "tcp" selected, typing a space inserts "tcp" before
                // the space is added.
                if (!char.IsLetterOrDigit(e.Text[0]))
                {
                    // Whenever a non-letter is typed while the completion window is open,
                    // insert the currently selected element.
                    completionWindow.CompletionList.RequestInsertion(e);
                }
            }
        }


        /// <summary>
        /// Read on load to preset the editor and written on OK with the single-line filter.
        /// </summary>
        public String FilterStr { get; set; }

        /// <summary>
        /// Builder Filter String With Control
        /// </summary>
        /// <param name="porIndex"></param>
        /// <param name="dirIndex">
        /// 0 没有方向
        /// 1 源
        /// 2 目的
        /// </param>
        private String getFillterString(int porIndex, int dirIndex)
        {
            // The result depends on whether address and port are non-empty, the direction (0 none,
            // 1 source, 2 destination) and the protocol index (0 ip, 1 tcp, 2 udp).
            bool address = !string.IsNullOrEmpty(txtAddr.Text);
            bool port = !string.IsNullOrEmpty(txtPort.Text);

            string addr = txtAddr.Text;
            string prt = txtPort.Text;

            // These undirected keywords are kept for direction 0 or any value outside 1 and 2.
            string hst = "ip host ", por = " port ";

            switch (dirIndex)
            {
                case 1:
                    hst = "ip src host ";
                    por = " src port ";
                    break;
                case 2:
                    hst = "ip dst host ";
                    por = " dst port ";
                    break;
            }

            string proType = "";

            // Any index other than 0, 1 or 2 leaves proType empty.
            switch (porIndex)
            {
                case 0:
                    proType = "ip";
                    break;
                case 1:
                    proType = "tcp";
                    break;
                case 2:
                    proType = "udp";
                    break;
            }

            String str = "";

            if (address && port)
            {
                if (proType == "ip")
                    str = hst + addr + " and " + por + prt;
                else
                    str = hst + addr + " and " + proType + por + prt;

                return str;
            }
            else if (address)
            {
                // With ip selected, the protocol keyword is dropped, because the host clause
                // already names ip.
                if (proType == "ip")
                    str = hst + addr;
                else
                    str = hst + addr + " and " + proType;
            }
            else if (port)
            {
                // Port only: tcp with port 80 gives "tcp port 80", while ip gives " port 80" with
                // its leading space.
                if (proType == "ip")
                    str = por + prt;
                else
                    str = proType + por + prt;
            }
            else
                str = proType;

            return str;
        }

        #region Control Built
        private void cbxProType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Every protocol change regenerates the whole filter, replacing whatever was typed in
            // the editor.
            txtFilter.Text = getFillterString(cbxProType.SelectedIndex, dirIndex);
        }

        private void BuilderString(object sender, EventArgs e)
        {
            // Shares the same rebuild as the combo box, taking the current protocol and direction.
            txtFilter.Text = getFillterString(cbxProType.SelectedIndex, dirIndex);
        }

        /// <summary>
        /// Direction state cycles 0→1→2→0 on each canvas click: 0 shows both arrows, 1 only the
        /// source arrow and 2 only the destination arrow.
        /// </summary>
        int dirIndex = 0;
        private void Canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            dirIndex++;
            if (dirIndex > 2)
                dirIndex = 0;

            switch (dirIndex)
            {
                case 0:
                    this.arrSrc.Visibility = Visibility.Visible;
                    this.arrDst.Visibility = Visibility.Visible;
                    break;
                case 1:
                    this.arrSrc.Visibility = Visibility.Visible;
                    this.arrDst.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    this.arrSrc.Visibility = Visibility.Hidden;
                    this.arrDst.Visibility = Visibility.Visible;
                    break;
            }

            txtFilter.Text = getFillterString(this.cbxProType.SelectedIndex, dirIndex);
        }


        #endregion

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Carriage returns are removed and line feeds become spaces, so "tcp\r\nport 80"
            // becomes "tcp port 80".
            FilterStr = this.txtFilter.Text.Replace("\r", "").Replace("\n", " ");
            this.DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog with false and leaves FilterStr as it was.
            this.DialogResult = false;
        }

        private void TextBlock_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The guide opens modally, so this dialog waits until the guide is closed.
            winFilterGuide win = new winFilterGuide();
            win.ShowDialog();
        }
    }
}
