/*
 * A plain document page that keeps the base header and footer settings.
 */
using System.Windows;
using System.Windows.Controls;

namespace NetAnalyzer.Components.Report
{
    public class IntroductionPage : DocPage
    {
        public IntroductionPage()
        {
        }
    }
}
