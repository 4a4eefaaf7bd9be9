using Fluent;

namespace NetAnalyzer.Components
{
    /// <summary>
    /// 过滤规则说明 (opened from WinFilter)
    /// </summary>
    public partial class winFilterGuide : RibbonWindow
    {
        public winFilterGuide()
        {
            InitializeComponent();
        }
    }
}
