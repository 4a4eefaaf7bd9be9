// Stand-in for the Pechkin library (HTML to PDF with wkhtmltopdf), which is not served here.
// The renderer is not rebuilt: Convert renders nothing, reports failure and returns null.
using System.Drawing.Printing;
using System.Text;

namespace Pechkin
{
    public class GlobalConfig
    {
        public GlobalConfig SetMargins(Margins margins) => this;
        public GlobalConfig SetDocumentTitle(string title) => this;
        public GlobalConfig SetPaperSize(PaperKind kind) => this;
        public GlobalConfig SetPaperOrientation(bool landscape) => this;
        public GlobalConfig SetOutlineGeneration(bool outline) => this;
    }

    public class ObjectConfig
    {
        public ObjectConfig SetCreateExternalLinks(bool value) => this;
        public ObjectConfig SetFallbackEncoding(Encoding encoding) => this;
        public ObjectConfig SetLoadImages(bool value) => this;
        public ObjectConfig SetScreenMediaType(bool value) => this;
        public ObjectConfig SetPrintBackground(bool value) => this;
    }

    public static class EventHandlers
    {
        public delegate void FinishEventHandler(SimplePechkin converter, bool success);
        public delegate void ErrorEventHandler(SimplePechkin converter, string errorText);
        public delegate void ProgressChangedEventHandler(SimplePechkin converter, int progress, string progressDescription);
    }

    public class SimplePechkin
    {
        public event EventHandlers.FinishEventHandler Finished;
        public event EventHandlers.ErrorEventHandler Error;
        public event EventHandlers.ProgressChangedEventHandler ProgressChanged;

        public SimplePechkin(GlobalConfig config) { }

        public byte[] Convert(ObjectConfig doc, string html)
        {
            Error?.Invoke(this, "HTML to PDF rendering is not available in this stand-in");
            Finished?.Invoke(this, false);
            return null;
        }
    }
}
