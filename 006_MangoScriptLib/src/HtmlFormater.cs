using System.Text;
using System.Web;
using System.Xml;
using System.Xml.XPath;
using System.IO;

namespace MangoScriptLib {
    /// <summary>
    /// HTML 안정화가 이루어지지 않을 경우, System.Xml 라이브러리가 web page를 파싱하지 못하는 문제가 발생.
    /// 이 문제를 해결하기 위해 웹 페이지를 대상으로 stable한 XmlDocument object를 생성해주는 프로그램.
    /// </summary>
    public class HtmlFormater {

        /// <summary>
        /// HTML 파일을 stable한 상태로 변경해준다.
        /// </summary>
        /// <param name="str">format 작업을 진행하려는 string 값.</param>
        /// <param name="bLineAndIndent">indent 및 line 단위로 결과값이 반환될 지 여부.</param>
        public static string FormatHtml(string str, bool bLineAndIndent) {

            // The markup is always wrapped in a synthetic root element, so only its content is
            // returned, never the wrapper tag.
            XmlDocument xmlDoc = ConvertToXmlDocument(str);

            if (bLineAndIndent) {
                StringBuilder resultSb = new StringBuilder();
                // The writer is never flushed or closed, so output still buffered inside it may
                // not appear in resultSb.
                XmlTextWriter wr = new XmlTextWriter(new StringWriter(resultSb));

                wr.IndentChar = ' ';
                // Four spaces per nesting level.
                wr.Indentation = 4;
                wr.Formatting = Formatting.Indented;

                xmlDoc.DocumentElement.WriteContentTo(wr);

                return resultSb.ToString();
            }
            // Unindented path: the root's inner markup as one string.
            return xmlDoc.DocumentElement.InnerXml;
            
        }

        public static XmlDocument ConvertToXmlDocument(string str) {
            XmlDocument xmlDoc = new XmlDocument();
            // The dummy root gives SafeHtmlParser an element to append parsed nodes under.
            xmlDoc.LoadXml("<xml/>");

            SafeHtmlParser.ParseHtml(xmlDoc.DocumentElement, str);

            return xmlDoc;
        }

    }
}
