/*
 * Formats HTML by having SafeHtmlParser parse it into the root of an XmlDocument whose single
 * element is "<doc>". The root's contents are then returned either indented with 4 spaces or as
 * one unformatted InnerXml string. Either way, the "<doc>" wrapper itself is left out of the
 * result.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace NetAnalyzer.Unitls
{
    /// <summary>
    /// 格式化html
    /// </summary>
    public class HtmlFormater
    {
        /// <summary>
        /// 格式化
        /// </summary>
        /// <param name="str">需要格式化的字符串</param>
        /// <param name="bLineAndIndent">是否需要自动换行和缩进</param>
        /// <returns></returns>
        public static string FormatHtml(string str, bool bLineAndIndent)
        {
            XmlDocument xmlDoc = ConvertToXmlDocument(str);
            if (bLineAndIndent)
            {
                StringBuilder stringBuilder = new StringBuilder();
                XmlTextWriter xmlWriter = new XmlTextWriter(new StringWriter(stringBuilder));

                xmlWriter.IndentChar = ' ' ;
                xmlWriter.Indentation = 4;

                xmlWriter.Formatting = Formatting.Indented;
                // WriteContentTo writes only the children, so the "<doc>" wrapper does not appear
                // in the output.
                xmlDoc.DocumentElement.WriteContentTo(xmlWriter);
                return stringBuilder.ToString();
            }

            return xmlDoc.DocumentElement.InnerXml;
        }


        /// <summary>
        /// 转换成xml文档
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static XmlDocument ConvertToXmlDocument(string str)
        {
            XmlDocument xmldoc = new XmlDocument();
            // The empty wrapper gives the parser a root element to fill, so HTML with several
            // top-level elements still fits in a single document.
            xmldoc.LoadXml("<doc></doc>");
            SafeHtmlParser.ParseHtml(xmldoc.DocumentElement, str);
            return xmldoc;
        }
    }
}
