/*
 * Groups a Paragraph, a byte array and a Run. TextRun can be set only inside this assembly.
 */
using System;
using System.Windows.Controls;
using System.Windows.Documents;

namespace NetAnalyzer.Components.Payload
{
    public class PayloadNode
    {
        public Paragraph HostParagraph { get; set; }
        public Byte[] RawData { get; set; }
        public Run TextRun { get; internal set; }

    }
}
