/*
 * Shows the shared rule list NetAnalyzer.Core.DataRecognition.RecList in lstRec and lets the user
 * add, edit or delete rules. Add and edit open PayloadDataRecConfigxaml as an owned modal dialog
 * and reload the list only when it returns true; delete removes the selected rule from the shared
 * list, saves it and reloads. The list is first bound on Loaded, after the constructor applies the
 * theme colours.
 */
using Fluent;
using NetAnalyzer.Core;
using NetAnalyzer.Unitls;
using System.Windows;
using System.Windows.Media;

namespace NetAnalyzer.Components.DataRecognition
{
    /// <summary>
    /// Lists the saved recognition rules (NetAnalyzer.Core.DataRecognition.RecList). Add and
    /// edit open PayloadDataRecConfigxaml, which saves; delete removes the rule and saves.
    /// </summary>
    public partial class WinDataRecManager : RibbonWindow
    {
        public WinDataRecManager()
        {
            InitializeComponent();
            lstRec.Background = new SolidColorBrush(Config.Theme.General_Background);
            lstRec.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
        }

        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadList();
        }

        private void LoadList()
        {
            // Assigning the same reference again would leave the property unchanged, so null comes
            // first to make the list rebuild its items from the current rules.
            lstRec.ItemsSource = null;
            lstRec.ItemsSource = NetAnalyzer.Core.DataRecognition.RecList;
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            PayloadDataRecConfigxaml win = new PayloadDataRecConfigxaml();
            win.Owner = this;
            win.IsAdd = true;
            if (win.ShowDialog() == true) LoadList();
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            DataRecognitionItem item = lstRec.SelectedItem as DataRecognitionItem;
            // With no selection the click does nothing.
            if (item == null) return;
            PayloadDataRecConfigxaml win = new PayloadDataRecConfigxaml();
            win.Owner = this;
            win.IsAdd = false;
            win.loadData(item);
            if (win.ShowDialog() == true) LoadList();
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            DataRecognitionItem item = lstRec.SelectedItem as DataRecognitionItem;
            if (item == null) return;
            NetAnalyzer.Core.DataRecognition.RecList.Remove(item);
            NetAnalyzer.Core.DataRecognition.SaveData();
            LoadList();
        }
    }
}
