/*
 * Renders documentation for a list of script methods as HTML in a web host. funList must be
 * assigned before the window loads. On Loaded it is copied into a DocumentModel, turned into HTML
 * by HtmlDocument.LoadDoc, and shown with NavigateToString. If funList is null, ToList throws.
 */
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using NetAnalyzer.Unitls.UI;
using NetAnalyzer.Unitls;
using MangoScriptLib.API;
using MangoScriptLib.Document;

namespace NetAnalyzer.Components.EvalRun
{
    /// <summary>
    /// WinDocument.xaml 的交互逻辑
    /// </summary>
    public partial class WinDocument : Window
    {
        public MangoScriptLib.API.MethodModel[] funList;
        public WinDocument()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DocumentModel doc = new DocumentModel();
            doc.ApiList = funList.ToList();
            webHost.NavigateToString(HtmlDocument.LoadDoc(doc));
        }
    }
}
