/*
 * Converts text to and from a quoted-printable style form: Encode escapes the bytes of the given
 * encoding, and Decode rebuilds the bytes and decodes them with that encoding.
 */
using System.Collections;
using System.Text;
using System.Globalization;
namespace MangoScriptLib
{
    public class QuotedPrintable
    {
        public static string Encode(string input, Encoding encoding)
        {
            string output = "";
            byte[] bytes = encoding.GetBytes(input);

            foreach (byte b in bytes)
            {
                // Printable ASCII except '=' (61) is kept; all other bytes, spaces and line breaks
                // included, become =XX in upper-case hex, so "a=b" becomes "a=3Db".
                if (((int)b >= 33 && (int)b <= 60) || ((int)b >= 62 && (int)b <= 126)) //从ASCII值为33往上的可视字符为可显示字符
                    output += ((char)b).ToString();
                else
                    output += "=" + ((byte)b).ToString("X2"); //X2 指以16进制格式显示
            }
            return output;
        }

        public static string Decode(string input, Encoding encoding)
        {
            ArrayList bytArray = new ArrayList();
            for (int i = 0; i < input.Length; i++)
            {
                if (input[i] == '=')
                {
                    // After '=', a following "\r\n" soft break is stepped over with no output.
                    // Otherwise the next two characters are read as a hex byte and dropped if
                    // invalid. Bare '\n' elsewhere is discarded.
                    i++;
                    if (input[i] != '\r')
                    {
                        byte b = 0;
                        if (byte.TryParse(input.Substring(i, 2), NumberStyles.HexNumber, null, out b))
                            bytArray.Add(b);
                    }
                    i++;
                }
                else if (input[i] != '\n')
                    bytArray.Add((byte)input[i]);
            }
            return encoding.GetString((byte[])bytArray.ToArray(typeof(byte)));
        }
    }
}
