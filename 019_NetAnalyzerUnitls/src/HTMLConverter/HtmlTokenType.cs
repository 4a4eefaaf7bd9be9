using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Xaml;

namespace NetAnalyzer.Unitls.HTMLConverter
{
    /// <summary>
    /// Kinds of token an HTML scanner emits; EOF marks the end of input.
    /// </summary>
    internal enum HtmlTokenType
    {
        OpeningTagStart,	// '<'  The beginning of an opening XML element tag
        ClosingTagStart,	// '</' The beginning of a closing XML element tag
        TagEnd,			// '>'  The end of an XML element open or close tag
        EmptyTagEnd,		// '/>' The end of an empty XML element tag
        EqualSign,		// '='  Separates and attribute name from the value
        Name,			// an attribute or element name (unquoted)
        Atom,			// an attribute value (unquoted)
        Text,			// XML text data (not a CDATA section)
        Comment,		// XML comment
        EOF
    };
}
