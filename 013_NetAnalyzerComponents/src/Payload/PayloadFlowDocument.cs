/*
 * A FlowDocument preset to 16-point Consolas with left alignment. IsEnabledCore always returns
 * true, so this document adds no condition of its own for being disabled.
 */
using System.Windows.Documents;
using System.Windows.Media;

namespace NetAnalyzer.Components.Payload
{
    /// <summary>
    /// 数据包/PDU数据留存统一格式化输出
    /// <see cref="System.Windows.Documents.FlowDocument" />  <see cref="System.Windows.Controls.RichTextBox" />
    /// </summary>
    public class PayloadFlowDocument : FlowDocument
    {
        /// <summary>
        /// 构造
        /// </summary>
        public PayloadFlowDocument()
        {
            this.FontFamily = new System.Windows.Media.FontFamily("consolas");
            this.FontSize = 16;
            this.TextAlignment=System.Windows.TextAlignment.Left;
        }
        protected override bool IsEnabledCore
        {
            get
            {
                return true;
            }
        }
    }
}
