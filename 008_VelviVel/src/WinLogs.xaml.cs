/*
 * Log window reused across runs. WLogs turns each message into a colored paragraph appended to a
 * rich text box, and Clear empties it. Closing only hides the window until IsRealClose is set.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using MangoScriptLib;

namespace VelviVel
{
    /// <summary>
    /// 运行日志和分析结果；每次运行重复使用，关闭时只隐藏，IsRealClose 后才真正关闭
    /// </summary>
    public partial class WinLogs : Window
    {
        public WinLogs()
        {
            InitializeComponent();
            // Colors come from the shared theme when the window is created; later theme changes
            // are not picked up.
            txtLog.Background = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Background);
            txtLog.Foreground = new SolidColorBrush(NetAnalyzer.Unitls.Config.Theme.General_Foreground);
        }

        public bool IsRealClose { get; set; }

        public void Clear()
        {
            txtLog.Document.Blocks.Clear();
        }

        public void AppData(Paragraph pg)
        {
            txtLog.Document.Blocks.Add(pg);
        }

        public void WLogs(string msg, TraceLogType type, TraceBase trace)
        {
            // Each message becomes one paragraph prefixed with its type in brackets.
            Paragraph pg = new Paragraph(new Run("[" + type + "] " + msg)) { Margin = new Thickness(2) };
            // Error and UnSafe lines are red and Warning lines orange; other types keep the box's
            // foreground.
            if (type == TraceLogType.Error || type == TraceLogType.UnSafe)
            {
                pg.Foreground = Brushes.Red;
            }
            else if (type == TraceLogType.Warning)
            {
                pg.Foreground = Brushes.Orange;
            }
            AppData(pg);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Closing is cancelled and the window hidden, so the same instance can be shown again;
            // set IsRealClose before Close to really close it.
            if (!IsRealClose)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnClosing(e);
        }
    }
}
