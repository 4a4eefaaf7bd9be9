/*
 * Shows API documentation. On load it wraps funList in a DocumentModel, renders that model to HTML
 * and displays the string in the web host, so funList must be assigned before the window loads.
 */
using MangoScriptLib.Document;
using MangoScriptLib.API;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.DataTrace
{
    /// <summary>
    /// WinDocument.xaml 的交互逻辑
    /// </summary>
    public partial class WinDocument : Window
    {
        public WinDocument()
        {
            InitializeComponent();
        }

        public MethodModel[] funList;


        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            DocumentModel m = new DocumentModel();
            m.ApiList = funList.ToList();

            this.webHost.NavigateToString(HtmlDocument.LoadDoc(m));
           
        }

    }

}
