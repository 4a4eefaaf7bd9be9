using NetAnalyzer.Unitls;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NetAnalyzer.Components.Com
{
    /// <summary>
    /// The value panel beside PayloadByteConvert's lines: the given bytes as numbers in both byte
    /// orders (signed and unsigned), an IPv4 address, text and binary, one line each, through
    /// ByteToObjectConvert's Pop* decoders. The shared sign and order settings are put back after.
    /// </summary>
    public class CtrDataConvert : UserControl
    {
        readonly TextBox txtValue = new TextBox
        {
            Width = 260,
            IsReadOnly = true,
            TextWrapping = TextWrapping.Wrap,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            FontFamily = new FontFamily("Consolas"),
        };

        public CtrDataConvert()
        {
            Content = txtValue;
        }

        public void ChangeTheme()
        {
            txtValue.Background = new SolidColorBrush(Config.Theme.General_Background);
            txtValue.Foreground = new SolidColorBrush(Config.Theme.General_Foreground);
        }

        public void Convert(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                txtValue.Text = "";
                return;
            }
            bool unSingle = ByteToObjectConvert.IsUnSingle, antitone = ByteToObjectConvert.IsAntitone;
            StringBuilder sb = new StringBuilder();
            foreach (bool big in new[] { false, true })
            {
                foreach (bool unsigned in new[] { false, true })
                {
                    ByteToObjectConvert.SetSeq(unsigned, big);
                    AppendLine(sb, ByteToObjectConvert.PopInfoNumbic(data));
                }
            }
            ByteToObjectConvert.SetSeq(unSingle, antitone);
            AppendLine(sb, ByteToObjectConvert.PopIPAddress(data));
            AppendLine(sb, ByteToObjectConvert.PopString(data));
            AppendLine(sb, ByteToObjectConvert.PopBinString(data));
            txtValue.Text = sb.ToString();
        }

        /// <summary>Slot 5 is the decoder's description and slot 2 the value.</summary>
        static void AppendLine(StringBuilder sb, string[] slots)
        {
            sb.AppendLine(slots[5] + "\r\n    " + slots[2]);
        }

        public void ShowErrMessage(string msg)
        {
            txtValue.Text = msg;
        }
    }
}
