/*
 * A catalogue page that hides both the page header and the footer as soon as it is constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Components.Report
{
    public class CataloguePage : DocPage
    {
        public CataloguePage()
        {
            this.IsShowPageHead = false;
            this.IsShowPageFoot = false;
        }

        public void UpdatePageInfo()
        {
        }
    }
}
