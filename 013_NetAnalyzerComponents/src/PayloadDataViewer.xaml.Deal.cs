using wf = System.Windows.Forms;
namespace NetAnalyzer.Components
{
    public partial class PayloadDataViewer
    {
    }
}
