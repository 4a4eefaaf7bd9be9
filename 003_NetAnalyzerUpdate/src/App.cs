using System.Windows;

namespace NetAnalyzer.Update
{
    public partial class App : Application
    {
    }
}
