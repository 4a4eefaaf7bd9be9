/*
 * Converts an HTML or XML string, which may be broken or hostile, into child nodes of an existing
 * XmlElement, using a hand-written scanner instead of an XML reader. ParseHtml creates a throwaway
 * instance holding the input, a lowercased copy, the length and a cursor _pos; every read helper
 * starts at _pos, and the consuming ones move it forward. ReadChildNodes alternates between text
 * runs and '<', and ReadNode sends each '<' to comments, CDATA or doctypes, to processing
 * instructions, or to elements, which read their attributes and then recurse into their children.
 * Text and attribute values have their entities expanded through FixupHtml and ExpandEntity, and
 * tag and attribute names are lowercased and have their prefixes reshaped. Markup that can't be
 * read becomes literal text, and parsing continues.
 */
using System;
using System.Text;
using System.Xml;

namespace NetAnalyzer.Unitls {
    /// <summary>
    /// This class is written to be as lenient as possible on input hence making it - more or less - safe to use on inputs that
    /// contains potentially malicious HTML/XML content and/or on input that's not well formatted XML/HTML at all.
    ///
    /// What falls out of this code on the other side when converting input to XmlElement should be safe for
    /// injecting and manipulating further as XML post conversion.
    /// </summary>
    public class SafeHtmlParser
    {
        // Internal members
        private XmlDocument _doc;
        /// <summary>
        /// The untouched input that all read helpers index into; ParseHtml sets it once and nothing
        /// changes it afterwards.
        /// </summary>
        private string _padString;
        /// <summary>
        /// Lowercased copy of the input, used only to find a closing script tag regardless of case;
        /// ToLower maps char by char, so an index found here is used directly on _padString.
        /// </summary>
        private string _lowerCaseString;
        /// <summary>
        /// Cached input length; every bounds check compares the cursor against it, and reaching it
        /// is what ends the parse.
        /// </summary>
        private int _stringLength;
        /// <summary>
        /// Cursor: index of the next unread char. Consuming helpers (ReadUntil, ReadRawText,
        /// ReadWhiteSpace, ReadWord and the tag readers) advance it, while ReadWS, ReadNodeName and
        /// PeekRawText only look ahead and leave it where it was.
        /// </summary>
        private int _pos;

        // Static members
        private static char[] _entitySearch = new char[]{'&', ';'};
        // Converts an entity into its equivalent string representation
        private static string ExpandEntity(string entity)
        {
            // Receives either the result of the lowercase retry or the numeric conversion below.
            // The method takes a whole entity, from '&' through ';', and returns its replacement
            // text, which is usually a single char; anything it can't resolve comes back
            // unchanged, so FixupHtml can copy it verbatim.
            string s;
            // Exact, case-sensitive match on the full entity text, so "&eacute;" hits the case for
            // char 233 while "&EACUTE;" falls through to the lowercase retry below.
            switch (entity) {
                // Each named case returns a one-char string built from the given UTF-16 code, for
                // example "&nbsp;" gives a single char 160 rather than a plain space.
                case "&nbsp;":
                return new string((char)160, 1);
                case "&iexcl;":
                return new string((char)161, 1);
                case "&cent;":
                return new string((char)162, 1);
                case "&pound;":
                return new string((char)163, 1);
                case "&curren;":
                return new string((char)164, 1);
                case "&yen;":
                return new string((char)165, 1);
                case "&brvbar;":
                return new string((char)166, 1);
                case "&brkbar;":
                return new string((char)166, 1);
                case "&sect;":
                return new string((char)167, 1);
                case "&uml;":
                return new string((char)168, 1);
                case "&die;":
                return new string((char)168, 1);
                case "&copy;":
                return new string((char)169, 1);
                case "&ordf;":
                return new string((char)170, 1);
                case "&laquo;":
                return new string((char)171, 1);
                case "&not;":
                return new string((char)172, 1);
                case "&shy;":
                return new string((char)173, 1);
                case "&reg;":
                return new string((char)174, 1);
                case "&macr;":
                return new string((char)175, 1);
                case "&hibar;":
                return new string((char)175, 1);
                case "&deg;":
                return new string((char)176, 1);
                case "&plusmn;":
                return new string((char)177, 1);
                case "&sup2;":
                return new string((char)178, 1);
                case "&sup3;":
                return new string((char)179, 1);
                case "&acute;":
                return new string((char)180, 1);
                case "&micro;":
                return new string((char)181, 1);
                case "&para;":
                return new string((char)182, 1);
                case "&middot;":
                return new string((char)183, 1);
                case "&cedil;":
                return new string((char)184, 1);
                case "&sup1;":
                return new string((char)185, 1);
                case "&ordm;":
                return new string((char)186, 1);
                case "&raquo;":
                return new string((char)187, 1);
                case "&frac14;":
                return new string((char)188, 1);
                case "&frac12;":
                return new string((char)189, 1);
                case "&frac34;":
                return new string((char)190, 1);
                case "&iquest;":
                return new string((char)191, 1);
                case "&Agrave;":
                return new string((char)192, 1);
                case "&Aacute;":
                return new string((char)193, 1);
                case "&Acirc;":
                return new string((char)194, 1);
                case "&Atilde;":
                return new string((char)195, 1);
                case "&Auml;":
                return new string((char)196, 1);
                case "&Aring;":
                return new string((char)197, 1);
                case "&AElig;":
                return new string((char)198, 1);
                case "&Ccedil;":
                return new string((char)199, 1);
                case "&Egrave;":
                return new string((char)200, 1);
                case "&Eacute;":
                return new string((char)201, 1);
                case "&Ecirc;":
                return new string((char)202, 1);
                case "&Euml;":
                return new string((char)203, 1);
                case "&Igrave;":
                return new string((char)204, 1);
                case "&Iacute;":
                return new string((char)205, 1);
                case "&Icirc;":
                return new string((char)206, 1);
                case "&Iuml;":
                return new string((char)207, 1);
                case "&ETH;":
                return new string((char)208, 1);
                case "&Ntilde;":
                return new string((char)209, 1);
                case "&Ograve;":
                return new string((char)210, 1);
                case "&Oacute;":
                return new string((char)211, 1);
                case "&Ocirc;":
                return new string((char)212, 1);
                case "&Otilde;":
                return new string((char)213, 1);
                case "&Ouml;":
                return new string((char)214, 1);
                case "&times;":
                return new string((char)215, 1);
                case "&Oslash;":
                return new string((char)216, 1);
                case "&Ugrave;":
                return new string((char)217, 1);
                case "&Uacute;":
                return new string((char)218, 1);
                case "&Ucirc;":
                return new string((char)219, 1);
                case "&Uuml;":
                return new string((char)220, 1);
                case "&Yacute;":
                return new string((char)221, 1);
                case "&THORN;":
                return new string((char)222, 1);
                case "&szlig;":
                return new string((char)223, 1);
                case "&agrave;":
                return new string((char)224, 1);
                case "&aacute;":
                return new string((char)225, 1);
                case "&acirc;":
                return new string((char)226, 1);
                case "&atilde;":
                return new string((char)227, 1);
                case "&auml;":
                return new string((char)228, 1);
                case "&aring;":
                return new string((char)229, 1);
                case "&aelig;":
                return new string((char)230, 1);
                case "&ccedil;":
                return new string((char)231, 1);
                case "&egrave;":
                return new string((char)232, 1);
                case "&eacute;":
                return new string((char)233, 1);
                case "&ecirc;":
                return new string((char)234, 1);
                case "&euml;":
                return new string((char)235, 1);
                case "&igrave;":
                return new string((char)236, 1);
                case "&iacute;":
                return new string((char)237, 1);
                case "&icirc;":
                return new string((char)238, 1);
                case "&iuml;":
                return new string((char)239, 1);
                case "&eth;":
                return new string((char)240, 1);
                case "&ntilde;":
                return new string((char)241, 1);
                case "&ograve;":
                return new string((char)242, 1);
                case "&oacute;":
                return new string((char)243, 1);
                case "&ocirc;":
                return new string((char)244, 1);
                case "&otilde;":
                return new string((char)245, 1);
                case "&ouml;":
                return new string((char)246, 1);
                case "&divide;":
                return new string((char)247, 1);
                case "&oslash;":
                return new string((char)248, 1);
                case "&ugrave;":
                return new string((char)249, 1);
                case "&uacute;":
                return new string((char)250, 1);
                case "&ucirc;":
                return new string((char)251, 1);
                case "&uuml;":
                return new string((char)252, 1);
                case "&yacute;":
                return new string((char)253, 1);
                case "&thorn;":
                return new string((char)254, 1);
                case "&yuml;":
                return new string((char)255, 1);
                case "&fnof;":
                return new string((char)402, 1);
                case "&Alpha;":
                return new string((char)913, 1);
                case "&Beta;":
                return new string((char)914, 1);
                case "&Gamma;":
                return new string((char)915, 1);
                case "&Delta;":
                return new string((char)916, 1);
                case "&Epsilon;":
                return new string((char)917, 1);
                case "&Zeta;":
                return new string((char)918, 1);
                case "&Eta;":
                return new string((char)919, 1);
                case "&Theta;":
                return new string((char)920, 1);
                case "&Iota;":
                return new string((char)921, 1);
                case "&Kappa;":
                return new string((char)922, 1);
                case "&Lambda;":
                return new string((char)923, 1);
                case "&Mu;":
                return new string((char)924, 1);
                case "&Nu;":
                return new string((char)925, 1);
                case "&Xi;":
                return new string((char)926, 1);
                case "&Omicron;":
                return new string((char)927, 1);
                case "&Pi;":
                return new string((char)928, 1);
                case "&Rho;":
                return new string((char)929, 1);
                case "&Sigma;":
                return new string((char)931, 1);
                case "&Tau;":
                return new string((char)932, 1);
                case "&Upsilon;":
                return new string((char)933, 1);
                case "&Phi;":
                return new string((char)934, 1);
                case "&Chi;":
                return new string((char)935, 1);
                case "&Psi;":
                return new string((char)936, 1);
                case "&Omega;":
                return new string((char)937, 1);
                case "&alpha;":
                return new string((char)945, 1);
                case "&beta;":
                return new string((char)946, 1);
                case "&gamma;":
                return new string((char)947, 1);
                case "&delta;":
                return new string((char)948, 1);
                case "&epsilon;":
                return new string((char)949, 1);
                case "&zeta;":
                return new string((char)950, 1);
                case "&eta;":
                return new string((char)951, 1);
                case "&theta;":
                return new string((char)952, 1);
                case "&iota;":
                return new string((char)953, 1);
                case "&kappa;":
                return new string((char)954, 1);
                case "&lambda;":
                return new string((char)955, 1);
                case "&mu;":
                return new string((char)956, 1);
                case "&nu;":
                return new string((char)957, 1);
                case "&xi;":
                return new string((char)958, 1);
                case "&omicron;":
                return new string((char)959, 1);
                case "&pi;":
                return new string((char)960, 1);
                case "&rho;":
                return new string((char)961, 1);
                case "&sigmaf;":
                return new string((char)962, 1);
                case "&sigma;":
                return new string((char)963, 1);
                case "&tau;":
                return new string((char)964, 1);
                case "&upsilon;":
                return new string((char)965, 1);
                case "&phi;":
                return new string((char)966, 1);
                case "&chi;":
                return new string((char)967, 1);
                case "&psi;":
                return new string((char)968, 1);
                case "&omega;":
                return new string((char)969, 1);
                case "&thetasym;":
                return new string((char)977, 1);
                case "&upsih;":
                return new string((char)978, 1);
                case "&piv;":
                return new string((char)982, 1);
                case "&bull;":
                return new string((char)8226, 1);
                case "&hellip;":
                return new string((char)8230, 1);
                case "&prime;":
                return new string((char)8242, 1);
                case "&Prime;":
                return new string((char)8243, 1);
                case "&oline;":
                return new string((char)8254, 1);
                case "&frasl;":
                return new string((char)8260, 1);
                case "&weierp;":
                return new string((char)8472, 1);
                case "&image;":
                return new string((char)8465, 1);
                case "&real;":
                return new string((char)8476, 1);
                case "&trade;":
                return new string((char)8482, 1);
                case "&alefsym;":
                return new string((char)8501, 1);
                case "&larr;":
                return new string((char)8592, 1);
                case "&uarr;":
                return new string((char)8593, 1);
                case "&rarr;":
                return new string((char)8594, 1);
                case "&darr;":
                return new string((char)8595, 1);
                case "&harr;":
                return new string((char)8596, 1);
                case "&crarr;":
                return new string((char)8629, 1);
                case "&lArr;":
                return new string((char)8656, 1);
                case "&uArr;":
                return new string((char)8657, 1);
                case "&rArr;":
                return new string((char)8658, 1);
                case "&dArr;":
                return new string((char)8659, 1);
                case "&hArr;":
                return new string((char)8660, 1);
                case "&forall;":
                return new string((char)8704, 1);
                case "&part;":
                return new string((char)8706, 1);
                case "&exist;":
                return new string((char)8707, 1);
                case "&empty;":
                return new string((char)8709, 1);
                case "&nabla;":
                return new string((char)8711, 1);
                case "&isin;":
                return new string((char)8712, 1);
                case "&notin;":
                return new string((char)8713, 1);
                case "&ni;":
                return new string((char)8715, 1);
                case "&prod;":
                return new string((char)8719, 1);
                case "&minus;":
                return new string((char)8722, 1);
                case "&lowast;":
                return new string((char)8727, 1);
                case "&radic;":
                return new string((char)8730, 1);
                case "&prop;":
                return new string((char)8733, 1);
                case "&infin;":
                return new string((char)8734, 1);
                case "&ang;":
                return new string((char)8736, 1);
                case "&and;":
                return new string((char)8869, 1);
                case "&or;":
                return new string((char)8870, 1);
                case "&cap;":
                return new string((char)8745, 1);
                case "&cup;":
                return new string((char)8746, 1);
                case "&int;":
                return new string((char)8747, 1);
                case "&there4;":
                return new string((char)8756, 1);
                case "&sim;":
                return new string((char)8764, 1);
                case "&cong;":
                return new string((char)8773, 1);
                case "&asymp;":
                return new string((char)8773, 1);
                case "&ne;":
                return new string((char)8800, 1);
                case "&equiv;":
                return new string((char)8801, 1);
                case "&le;":
                return new string((char)8804, 1);
                case "&ge;":
                return new string((char)8805, 1);
                case "&sub;":
                return new string((char)8834, 1);
                case "&sup;":
                return new string((char)8835, 1);
                case "&nsub;":
                return new string((char)8836, 1);
                case "&sube;":
                return new string((char)8838, 1);
                case "&supe;":
                return new string((char)8839, 1);
                case "&oplus;":
                return new string((char)8853, 1);
                case "&otimes;":
                return new string((char)8855, 1);
                case "&perp;":
                return new string((char)8869, 1);
                case "&sdot;":
                return new string((char)8901, 1);
                case "&lceil;":
                return new string((char)8968, 1);
                case "&rceil;":
                return new string((char)8969, 1);
                case "&lfloor;":
                return new string((char)8970, 1);
                case "&rfloor;":
                return new string((char)8971, 1);
                case "&lang;":
                return new string((char)9001, 1);
                case "&rang;":
                return new string((char)9002, 1);
                case "&loz;":
                return new string((char)9674, 1);
                case "&spades;":
                return new string((char)9824, 1);
                case "&clubs;":
                return new string((char)9827, 1);
                case "&hearts;":
                return new string((char)9829, 1);
                case "&diams;":
                return new string((char)9830, 1);
                // The XML-significant characters are expanded to literal chars here; because they
                // go into DOM text or attribute nodes, XmlDocument escapes them again when the
                // tree is written, so "&lt;" in the input never becomes markup.
                case "&quot;":
                return new string((char)34, 1);
                case "&amp;":
                return new string((char)38, 1);
                case "&lt;":
                return new string((char)60, 1);
                case "&gt;":
                return new string((char)62, 1);
                // Named entities are not in code order; the switch does not depend on order, and a
                // new name can be added as another case anywhere before the numeric block.
                case "&OElig;":
                return new string((char)338, 1);
                case "&oelig;":
                return new string((char)339, 1);
                case "&Scaron;":
                return new string((char)352, 1);
                case "&scaron;":
                return new string((char)353, 1);
                case "&Yuml;":
                return new string((char)376, 1);
                case "&circ;":
                return new string((char)710, 1);
                case "&tilde;":
                return new string((char)732, 1);
                case "&ensp;":
                return new string((char)8194, 1);
                case "&emsp;":
                return new string((char)8195, 1);
                case "&thinsp;":
                return new string((char)8201, 1);
                case "&zwnj;":
                return new string((char)8204, 1);
                case "&zwj;":
                return new string((char)8205, 1);
                case "&lrm;":
                return new string((char)8206, 1);
                case "&rlm;":
                return new string((char)8207, 1);
                case "&ndash;":
                return new string((char)8211, 1);
                case "&mdash;":
                return new string((char)8212, 1);
                case "&lsquo;":
                return new string((char)8216, 1);
                case "&rsquo;":
                return new string((char)8217, 1);
                case "&sbquo;":
                return new string((char)8218, 1);
                case "&ldquo;":
                return new string((char)8220, 1);
                case "&rdquo;":
                return new string((char)8221, 1);
                case "&bdquo;":
                return new string((char)8222, 1);
                case "&dagger;":
                return new string((char)8224, 1);
                case "&Dagger;":
                return new string((char)8225, 1);
                case "&permil;":
                return new string((char)8240, 1);
                case "&lsaquo;":
                return new string((char)8249, 1);
                case "&rsaquo;":
                return new string((char)8250, 1);
                // All defined numeric entities are duplicated to allow for numeric entity parsing on
                // already decoded entities.
                case "&#0;":
                // Numeric forms 0 through 31 map to control characters; FixupHtml then drops every
                // one of them except tab, LF and CR, so for example "&#7;" vanishes from the
                // output.
                return new string ((char)(0), 1);
                case "&#1;":
                return new string ((char)(1), 1);
                case "&#2;":
                return new string ((char)(2), 1);
                case "&#3;":
                return new string ((char)(3), 1);
                case "&#4;":
                return new string ((char)(4), 1);
                case "&#5;":
                return new string ((char)(5), 1);
                case "&#6;":
                return new string ((char)(6), 1);
                case "&#7;":
                return new string ((char)(7), 1);
                case "&#8;":
                return new string ((char)(8), 1);
                case "&#9;":
                return new string ((char)(9), 1);
                case "&#10;":
                return new string ((char)(10), 1);
                case "&#11;":
                return new string ((char)(11), 1);
                case "&#12;":
                return new string ((char)(12), 1);
                case "&#13;":
                return new string ((char)(13), 1);
                case "&#14;":
                return new string ((char)(14), 1);
                case "&#15;":
                return new string ((char)(15), 1);
                case "&#16;":
                return new string ((char)(16), 1);
                case "&#17;":
                return new string ((char)(17), 1);
                case "&#18;":
                return new string ((char)(18), 1);
                case "&#19;":
                return new string ((char)(19), 1);
                case "&#20;":
                return new string ((char)(20), 1);
                case "&#21;":
                return new string ((char)(21), 1);
                case "&#22;":
                return new string ((char)(22), 1);
                case "&#23;":
                return new string ((char)(23), 1);
                case "&#24;":
                return new string ((char)(24), 1);
                case "&#25;":
                return new string ((char)(25), 1);
                case "&#26;":
                return new string ((char)(26), 1);
                case "&#27;":
                return new string ((char)(27), 1);
                case "&#28;":
                return new string ((char)(28), 1);
                case "&#29;":
                return new string ((char)(29), 1);
                case "&#30;":
                return new string ((char)(30), 1);
                case "&#31;":
                return new string ((char)(31), 1);

                // Printable ASCII range; "&#65;" returns "A", exactly as the generic parse at the
                // bottom would, but without the int.Parse and try/catch cost.
                case "&#32;":
                return new string ((char)(32), 1);
                case "&#33;":
                return new string ((char)(33), 1);
                case "&#34;":
                return new string ((char)(34), 1);
                case "&#35;":
                return new string ((char)(35), 1);
                case "&#36;":
                return new string ((char)(36), 1);
                case "&#37;":
                return new string ((char)(37), 1);
                case "&#38;":
                return new string ((char)(38), 1);
                case "&#39;":
                return new string ((char)(39), 1);
                case "&#40;":
                return new string ((char)(40), 1);
                case "&#41;":
                return new string ((char)(41), 1);
                case "&#42;":
                return new string ((char)(42), 1);
                case "&#43;":
                return new string ((char)(43), 1);
                case "&#44;":
                return new string ((char)(44), 1);
                case "&#45;":
                return new string ((char)(45), 1);
                case "&#46;":
                return new string ((char)(46), 1);
                case "&#47;":
                return new string ((char)(47), 1);
                case "&#48;":
                return new string ((char)(48), 1);
                case "&#49;":
                return new string ((char)(49), 1);
                case "&#50;":
                return new string ((char)(50), 1);
                case "&#51;":
                return new string ((char)(51), 1);
                case "&#52;":
                return new string ((char)(52), 1);
                case "&#53;":
                return new string ((char)(53), 1);
                case "&#54;":
                return new string ((char)(54), 1);
                case "&#55;":
                return new string ((char)(55), 1);
                case "&#56;":
                return new string ((char)(56), 1);
                case "&#57;":
                return new string ((char)(57), 1);
                case "&#58;":
                return new string ((char)(58), 1);
                case "&#59;":
                return new string ((char)(59), 1);
                case "&#60;":
                return new string ((char)(60), 1);
                case "&#61;":
                return new string ((char)(61), 1);
                case "&#62;":
                return new string ((char)(62), 1);
                case "&#63;":
                return new string ((char)(63), 1);
                case "&#64;":
                return new string ((char)(64), 1);
                case "&#65;":
                return new string ((char)(65), 1);
                case "&#66;":
                return new string ((char)(66), 1);
                case "&#67;":
                return new string ((char)(67), 1);
                case "&#68;":
                return new string ((char)(68), 1);
                case "&#69;":
                return new string ((char)(69), 1);
                case "&#70;":
                return new string ((char)(70), 1);
                case "&#71;":
                return new string ((char)(71), 1);
                case "&#72;":
                return new string ((char)(72), 1);
                case "&#73;":
                return new string ((char)(73), 1);
                case "&#74;":
                return new string ((char)(74), 1);
                case "&#75;":
                return new string ((char)(75), 1);
                case "&#76;":
                return new string ((char)(76), 1);
                case "&#77;":
                return new string ((char)(77), 1);
                case "&#78;":
                return new string ((char)(78), 1);
                case "&#79;":
                return new string ((char)(79), 1);
                case "&#80;":
                return new string ((char)(80), 1);
                case "&#81;":
                return new string ((char)(81), 1);
                case "&#82;":
                return new string ((char)(82), 1);
                case "&#83;":
                return new string ((char)(83), 1);
                case "&#84;":
                return new string ((char)(84), 1);
                case "&#85;":
                return new string ((char)(85), 1);
                case "&#86;":
                return new string ((char)(86), 1);
                case "&#87;":
                return new string ((char)(87), 1);
                case "&#88;":
                return new string ((char)(88), 1);
                case "&#89;":
                return new string ((char)(89), 1);
                case "&#90;":
                return new string ((char)(90), 1);
                case "&#91;":
                return new string ((char)(91), 1);
                case "&#92;":
                return new string ((char)(92), 1);
                case "&#93;":
                return new string ((char)(93), 1);
                case "&#94;":
                return new string ((char)(94), 1);
                case "&#95;":
                return new string ((char)(95), 1);
                case "&#96;":
                return new string ((char)(96), 1);
                case "&#97;":
                return new string ((char)(97), 1);
                case "&#98;":
                return new string ((char)(98), 1);
                case "&#99;":
                return new string ((char)(99), 1);
                case "&#100;":
                return new string ((char)(100), 1);
                case "&#101;":
                return new string ((char)(101), 1);
                case "&#102;":
                return new string ((char)(102), 1);
                case "&#103;":
                return new string ((char)(103), 1);
                case "&#104;":
                return new string ((char)(104), 1);
                case "&#105;":
                return new string ((char)(105), 1);
                case "&#106;":
                return new string ((char)(106), 1);
                case "&#107;":
                return new string ((char)(107), 1);
                case "&#108;":
                return new string ((char)(108), 1);
                case "&#109;":
                return new string ((char)(109), 1);
                case "&#110;":
                return new string ((char)(110), 1);
                case "&#111;":
                return new string ((char)(111), 1);
                case "&#112;":
                return new string ((char)(112), 1);
                case "&#113;":
                return new string ((char)(113), 1);
                case "&#114;":
                return new string ((char)(114), 1);
                case "&#115;":
                return new string ((char)(115), 1);
                case "&#116;":
                return new string ((char)(116), 1);
                case "&#117;":
                return new string ((char)(117), 1);
                case "&#118;":
                return new string ((char)(118), 1);
                case "&#119;":
                return new string ((char)(119), 1);
                case "&#120;":
                return new string ((char)(120), 1);
                case "&#121;":
                return new string ((char)(121), 1);
                case "&#122;":
                return new string ((char)(122), 1);
                case "&#123;":
                return new string ((char)(123), 1);
                case "&#124;":
                return new string ((char)(124), 1);
                case "&#125;":
                return new string ((char)(125), 1);
                case "&#126;":
                return new string ((char)(126), 1);
                case "&#127;":
                return new string ((char)(127), 1);

                // Codes 128 through 159 map straight to the char of the same value; they are not
                // reinterpreted through any code page.
                case "&#128;":
                return new string ((char)(128), 1);
                case "&#129;":
                return new string ((char)(129), 1);
                case "&#130;":
                return new string ((char)(130), 1);
                case "&#131;":
                return new string ((char)(131), 1);
                case "&#132;":
                return new string ((char)(132), 1);
                case "&#133;":
                return new string ((char)(133), 1);
                case "&#134;":
                return new string ((char)(134), 1);
                case "&#135;":
                return new string ((char)(135), 1);
                case "&#136;":
                return new string ((char)(136), 1);
                case "&#137;":
                return new string ((char)(137), 1);
                case "&#138;":
                return new string ((char)(138), 1);
                case "&#139;":
                return new string ((char)(139), 1);
                case "&#140;":
                return new string ((char)(140), 1);
                case "&#141;":
                return new string ((char)(141), 1);
                case "&#142;":
                return new string ((char)(142), 1);
                case "&#143;":
                return new string ((char)(143), 1);
                case "&#144;":
                return new string ((char)(144), 1);
                case "&#145;":
                return new string ((char)(145), 1);
                case "&#146;":
                return new string ((char)(146), 1);
                case "&#147;":
                return new string ((char)(147), 1);
                case "&#148;":
                return new string ((char)(148), 1);
                case "&#149;":
                return new string ((char)(149), 1);
                case "&#150;":
                return new string ((char)(150), 1);
                case "&#151;":
                return new string ((char)(151), 1);
                case "&#152;":
                return new string ((char)(152), 1);
                case "&#153;":
                return new string ((char)(153), 1);
                case "&#154;":
                return new string ((char)(154), 1);
                case "&#155;":
                return new string ((char)(155), 1);
                case "&#156;":
                return new string ((char)(156), 1);
                case "&#157;":
                return new string ((char)(157), 1);
                case "&#158;":
                return new string ((char)(158), 1);
                case "&#159;":
                return new string ((char)(159), 1);

                // Codes 160 through 255 repeat the named Latin-1 entries above in numeric form, so
                // "&#233;" and "&eacute;" give the same char.
                case "&#160;":
                return new string ((char)(160), 1);
                case "&#161;":
                return new string ((char)(161), 1);
                case "&#162;":
                return new string ((char)(162), 1);
                case "&#163;":
                return new string ((char)(163), 1);
                case "&#164;":
                return new string ((char)(164), 1);
                case "&#165;":
                return new string ((char)(165), 1);
                case "&#166;":
                return new string ((char)(166), 1);
                case "&#167;":
                return new string ((char)(167), 1);
                case "&#168;":
                return new string ((char)(168), 1);
                case "&#169;":
                return new string ((char)(169), 1);
                case "&#170;":
                return new string ((char)(170), 1);
                case "&#171;":
                return new string ((char)(171), 1);
                case "&#172;":
                return new string ((char)(172), 1);
                case "&#173;":
                return new string ((char)(173), 1);
                case "&#174;":
                return new string ((char)(174), 1);
                case "&#175;":
                return new string ((char)(175), 1);
                case "&#176;":
                return new string ((char)(176), 1);
                case "&#177;":
                return new string ((char)(177), 1);
                case "&#178;":
                return new string ((char)(178), 1);
                case "&#179;":
                return new string ((char)(179), 1);
                case "&#180;":
                return new string ((char)(180), 1);
                case "&#181;":
                return new string ((char)(181), 1);
                case "&#182;":
                return new string ((char)(182), 1);
                case "&#183;":
                return new string ((char)(183), 1);
                case "&#184;":
                return new string ((char)(184), 1);
                case "&#185;":
                return new string ((char)(185), 1);
                case "&#186;":
                return new string ((char)(186), 1);
                case "&#187;":
                return new string ((char)(187), 1);
                case "&#188;":
                return new string ((char)(188), 1);
                case "&#189;":
                return new string ((char)(189), 1);
                case "&#190;":
                return new string ((char)(190), 1);
                case "&#191;":
                return new string ((char)(191), 1);
                case "&#192;":
                return new string ((char)(192), 1);
                case "&#193;":
                return new string ((char)(193), 1);
                case "&#194;":
                return new string ((char)(194), 1);
                case "&#195;":
                return new string ((char)(195), 1);
                case "&#196;":
                return new string ((char)(196), 1);
                case "&#197;":
                return new string ((char)(197), 1);
                case "&#198;":
                return new string ((char)(198), 1);
                case "&#199;":
                return new string ((char)(199), 1);
                case "&#200;":
                return new string ((char)(200), 1);
                case "&#201;":
                return new string ((char)(201), 1);
                case "&#202;":
                return new string ((char)(202), 1);
                case "&#203;":
                return new string ((char)(203), 1);
                case "&#204;":
                return new string ((char)(204), 1);
                case "&#205;":
                return new string ((char)(205), 1);
                case "&#206;":
                return new string ((char)(206), 1);
                case "&#207;":
                return new string ((char)(207), 1);
                case "&#208;":
                return new string ((char)(208), 1);
                case "&#209;":
                return new string ((char)(209), 1);
                case "&#210;":
                return new string ((char)(210), 1);
                case "&#211;":
                return new string ((char)(211), 1);
                case "&#212;":
                return new string ((char)(212), 1);
                case "&#213;":
                return new string ((char)(213), 1);
                case "&#214;":
                return new string ((char)(214), 1);
                case "&#215;":
                return new string ((char)(215), 1);
                case "&#216;":
                return new string ((char)(216), 1);
                case "&#217;":
                return new string ((char)(217), 1);
                case "&#218;":
                return new string ((char)(218), 1);
                case "&#219;":
                return new string ((char)(219), 1);
                case "&#220;":
                return new string ((char)(220), 1);
                case "&#221;":
                return new string ((char)(221), 1);
                case "&#222;":
                return new string ((char)(222), 1);
                case "&#223;":
                return new string ((char)(223), 1);
                case "&#224;":
                return new string ((char)(224), 1);
                case "&#225;":
                return new string ((char)(225), 1);
                case "&#226;":
                return new string ((char)(226), 1);
                case "&#227;":
                return new string ((char)(227), 1);
                case "&#228;":
                return new string ((char)(228), 1);
                case "&#229;":
                return new string ((char)(229), 1);
                case "&#230;":
                return new string ((char)(230), 1);
                case "&#231;":
                return new string ((char)(231), 1);
                case "&#232;":
                return new string ((char)(232), 1);
                case "&#233;":
                return new string ((char)(233), 1);
                case "&#234;":
                return new string ((char)(234), 1);
                case "&#235;":
                return new string ((char)(235), 1);
                case "&#236;":
                return new string ((char)(236), 1);
                case "&#237;":
                return new string ((char)(237), 1);
                case "&#238;":
                return new string ((char)(238), 1);
                case "&#239;":
                return new string ((char)(239), 1);
                case "&#240;":
                return new string ((char)(240), 1);
                case "&#241;":
                return new string ((char)(241), 1);
                case "&#242;":
                return new string ((char)(242), 1);
                case "&#243;":
                return new string ((char)(243), 1);
                case "&#244;":
                return new string ((char)(244), 1);
                case "&#245;":
                return new string ((char)(245), 1);
                case "&#246;":
                return new string ((char)(246), 1);
                case "&#247;":
                return new string ((char)(247), 1);
                case "&#248;":
                return new string ((char)(248), 1);
                case "&#249;":
                return new string ((char)(249), 1);
                case "&#250;":
                return new string ((char)(250), 1);
                case "&#251;":
                return new string ((char)(251), 1);
                case "&#252;":
                return new string ((char)(252), 1);
                case "&#253;":
                return new string ((char)(253), 1);
                case "&#254;":
                return new string ((char)(254), 1);
                case "&#255;":
                return new string ((char)(255), 1);

            }

            // Don't know if this is an entity, or if it is an entity; return it as-is.
            if (entity[1] != '#') {
                // Unknown named entity: retry once in lower case. Example "&AMP;" lowers to
                // "&amp;", which expands to "&" and differs from its input, so "&" is returned.
                // "&Foo;" lowers to "&foo;", the retry returns "&foo;" unchanged, and the original
                // "&Foo;" is returned. The lower != entity test stops the recursion from going on
                // forever.
                string lower = entity.ToLower();
                if ((lower != entity) && ((s = ExpandEntity(lower)) != lower)) {
                    return s;
                }
                // Left exactly as found, so FixupHtml copies unknown names such as "&foo;" into
                // the text untouched.
                return entity;
            }

            // Handling entity that is a numeric entity in decimal representation ...
            if (entity.Length == 3) {// Handles &#; case which should be left as-is;
                // "&#;" has no digits; returning it as-is avoids an empty Substring and a
                // guaranteed parse failure.
                return "&#;";
            }
            try {
                // Strips "&#" and ";". Example "&#x41;" gives "x41", which takes the hex branch:
                // 0x41 = 65, so "A". "&#300;" gives "300", which is parsed as decimal to char 300.
                string num = entity.Substring(2, entity.Length-3);
                if ((num.Length > 1) && ((num[0] == 'x') || (num[0] == 'X'))) {
                    // The "x" or "X" prefix needs at least one digit after it, hence Length > 1.
                    // ConvertFromUtf32 returns two chars (a surrogate pair) for values above
                    // 0xFFFF, and throws for surrogate values or values above 0x10FFFF.
                    s = char.ConvertFromUtf32(int.Parse(num.Substring(1), System.Globalization.NumberStyles.HexNumber));
                } else {
                    // Plain int.Parse also accepts a leading sign or surrounding spaces; "&#-5;"
                    // parses to -5, ConvertFromUtf32 throws, and the catch returns the entity
                    // text.
                    s = char.ConvertFromUtf32(int.Parse(num));
                }
            } catch {
                // Any parse, overflow or code point failure leaves the entity as literal text
                // instead of aborting the parse.
                s = entity;
            }
            return s;
        }

        // Helper for peeking WS (white space) without moving the position
        private string ReadWS()
        {
            // Look-ahead only: scans from the cursor over char.IsWhiteSpace characters using a
            // local index and never writes _pos; ReadWhiteSpace is the consuming wrapper.
            int len = _stringLength;
            int pos = _pos;
            while (pos < len) {
                char c = _padString[pos];
                if (!char.IsWhiteSpace(c)) {
                    break;
                }
                ++pos;
            }
            // Null instead of "" for no whitespace, which lets ReadChildNodes tell "nothing here"
            // from a real whitespace run.
            if (pos == _pos) {
                return null; // Not WS
            }
            return _padString.Substring(_pos, pos - _pos);
        }

        // Helper for reading string until next match
        private string ReadUntil(params char[] delimiters)
        {
            // At end of input the result is "", which the attribute reader stores as an empty
            // value.
            if (_pos >= _stringLength) {
                return ""; // Don't ReadNode() if we are at the end...
            }
            // Finds the first of the given delimiters; the attribute reader passes '>' and the
            // opening quote char.
            int off = _padString.IndexOfAny(delimiters, _pos);
            if (off == -1) {
                // With no delimiter left, this falls back to reading up to the next '<' or to the
                // end, so an unterminated value still consumes text instead of failing.
                return ReadRawText(); // Assuming that next element is an attribute without quotes, etc
            }
            // A '<' that comes before the delimiter wins, so a missing closing quote can't swallow
            // the tags that follow. Example: value text "abc<b>x" searched for '"' stops at the
            // '<' at offset 3 and returns "abc".
            int tmp = _padString.IndexOf('<', _pos, off - _pos);
            if (tmp != -1) {
                off = tmp;
            }
            // The cursor then moves one past whichever char ended the read, so that char is
            // consumed. Example: with _pos at 'a' in `a"b>`, off is 1, "a" is returned and _pos
            // becomes 2.
            string retVal = _padString.Substring(_pos, off - _pos);
            _pos = off + 1;
            return retVal;
        }

        // Helper for reading string until next occurrence of the given delimiter
        private string ReadUntil(string delimiter)
        {
            // Same contract as the char version, but for a multi-char terminator such as "]]>" or
            // "-->".
            if (_pos >= _stringLength) {
                return "";
            }
            int off = _padString.IndexOf(delimiter, _pos);
            if (off == -1) {
                // An unterminated CDATA section or comment takes text only up to the next '<' (or
                // the end), and that text becomes its content.
                return ReadRawText();
            }
            string retVal = _padString.Substring(_pos, off - _pos);
            // Skips the whole terminator, for example three chars for "-->", so the caller resumes
            // right after it.
            _pos = off + delimiter.Length;
            return retVal;
        }

        // Helper for unescaping HTML to XML; will translate all encoded decimal
        // and string based entities.
        private static string FixupHtml(string s)
        {
            // Null in gives null out, and empty gives empty; every other string is rebuilt with
            // its entities expanded.
            if (s == null) {
                return null;
            } else if (s == "") {
                return ""; // Quickie
            }
            // i marks the start of input not yet copied to the builder, and pos is the '&' being
            // examined; text between entities is copied in blocks rather than char by char.
            StringBuilder builder = new StringBuilder();
            int len = s.Length;
            int i = 0;
            int pos = s.IndexOf('&');
            while (pos != -1) {
                // The next '&' or ';' after this '&' decides whether this '&' starts an entity;
                // whatever lies between them, spaces included, is taken as the entity name.
                int posDelimiter = s.IndexOfAny(_entitySearch, pos + 1);
                if (posDelimiter == -1) {
                    // A '&' with no later ';' or '&' is not an entity; the loop ends and the tail,
                    // '&' included, is copied by the append after the loop.
                    break;
                }
                // Another '&' before any ';' means the current '&' is plain text. Example "a & b
                // &amp; c": the '&' at 2 finds the '&' at 6 first, so "a & b " is copied and the
                // scan restarts at index 6.
                if (s[posDelimiter] == '&') {
                    builder.Append(s, i, posDelimiter - i);
                    i = posDelimiter;
                    pos = posDelimiter;
                    continue;
                }

                // We have an entity ...
                if (i != pos) {
                    builder.Append(s, i, pos - i);
                }
                // Passes "&name;" including both delimiters, which is the form every ExpandEntity
                // case expects.
                string expanded = ExpandEntity(s.Substring(pos, posDelimiter + 1 - pos));
                // A single char below space other than tab, LF or CR is dropped, because XML 1.0
                // text can't hold those characters. Multi-char results, such as an unknown entity
                // returned unchanged or a surrogate pair, are always kept.
                if ((expanded.Length != 1) || (expanded[0] >= ' ') || (expanded[0] == '\t') || (expanded[0] == '\n') || (expanded[0] == '\r')) {
                    builder.Append(expanded);
                }
                // Resumes after the ';'; if that was the last char, nothing is left to scan or
                // copy.
                i = posDelimiter + 1;
                if (i >= len) {
                    break;
                }
                // A -1 here ends the loop, and the remaining text from i is appended below.
                pos = s.IndexOf('&', i);
            }
            // i never exceeds len, so this copies the tail, possibly empty. Example "x&lt;y"
            // becomes "x", then "<", then the tail "y", giving "x<y".
            if (i <= len) {
                builder.Append(s, i, len - i);
            }
            return builder.ToString();
        }

        // For reading processing instructions
        private void ReadProcessingInstruction(XmlElement parent)
        {
            // Entered with the cursor just after "<?". ReadNodeName only peeks, so the cursor is
            // moved past the name by hand; everything up to the next '>' becomes the instruction
            // data and the '>' is consumed. Example "<?php echo 1 ?>" gives target "php" and data
            // " echo 1 ?".
            string name = ReadNodeName();
            if (name != null) {
                _pos += name.Length;
                parent.AppendChild(_doc.CreateProcessingInstruction(name, ReadUntil('>')));
            } else {
                // When no name follows "<?", a text node with a looked-up string is appended
                // instead, and parsing resumes at the char after the '?'.
                parent.AppendChild(_doc.CreateTextNode(StringTable.StringLookup.NMFJu5H1gW(11692)));
            }
        }

        // Helper for setting an attribute; namespace prefixes are dropped
        private void SetAttribute(XmlElement element, string name, string value)
        {
            // Attribute names are lowercased before being set, and XmlElement.SetAttribute
            // replaces an existing value, so with duplicates such as a=1 A=2 the later one wins
            // and the element ends up with a="2".
            name = name.ToLower();
            if (name.IndexOf(':') == -1) {
                element.SetAttribute(name, value);
            } else {
                // Splits at the first colon only, and the prefix is discarded. Examples:
                // "xml:lang" sets "lang", ":x" sets "x", and "x:" sets "x".
                string[] tmp = name.Split(new char[]{':'}, 2);
                string prefix = tmp[0];
                string localName = tmp[1];
                if (prefix == "") {
                    element.SetAttribute(localName, value);
                } else if (localName == "") {
                    element.SetAttribute(prefix, value);
                } else {
                    element.SetAttribute(localName, value);
                }
            }
        }

        // For reading comments, CDATA sections and doctypes
        private void ReadSpecialTag(XmlElement parent)
        {
            // Entered with the cursor just after "<!". The seven-char comparison is
            // case-insensitive, so "<![cdata[" also opens a CDATA section, whose content runs to
            // "]]>", and "]]>" is consumed.
            if (string.Compare (_padString, _pos, "[CDATA[",0, 7, true) == 0) {
                _pos += 7;
                parent.AppendChild(_doc.CreateCDataSection(ReadUntil("]]>")));
            } else if (string.Compare(_padString, _pos, "--",0, "--".Length, true) == 0) {
                _pos += 2;
                string text = ReadUntil("-->");
                // XML comments can't contain "--". Replace does not see overlapping matches, so it
                // is repeated: "---" becomes "- --" on the first pass and "- - -" on the second.
                while (text.IndexOf("--") != -1) {
                    text = text.Replace("--", "- -");
                }
                // Padding both ends with a space when either end is a dash keeps that dash from
                // touching the "<!--" or "-->" that XmlDocument writes around the text.
                if (text.StartsWith("-") || text.EndsWith("-")) {
                    text = string.Concat(" ", text, " ");
                }
                parent.AppendChild(_doc.CreateComment(text));
            } else {
                // Anything else after "<!" is read as a doctype. The first name is the doctype
                // name, and the rest up to '>' is passed as the internal subset.
                string doctype = ReadNodeName();
                if (doctype != null) {
                    _pos += doctype.Length;
                    try {
                        // ReadUntil runs as an argument before CreateDocumentType or AppendChild
                        // can throw, so the declaration text is consumed even when no node is
                        // added; the exception itself is swallowed.
                        parent.AppendChild(_doc.CreateDocumentType(doctype, null, null, ReadUntil('>')));
                    } catch {} // No doctype created
                } else {
                    // "<!" followed by no letter is kept as literal text, and parsing continues
                    // with the char after the '!'.
                    parent.AppendChild(_doc.CreateTextNode("<!"));
                }
            }
        }

        // Helper for reading node name
        private string ReadNodeName()
        {
            // Look-ahead only: returns the name at the cursor without moving _pos, so every caller
            // adds the name's length itself. The first char must be an ASCII letter; after that,
            // ASCII letters, digits, '_', '-', '.' and ':' are allowed.
            int len = _stringLength;
            int pos = _pos;
            if (pos >= len) {
                return null;
            }
            char c = _padString[pos];
            // Example: "1abc" or " div" gives null, which callers take as "no tag or attribute
            // here".
            if (((c < 'a') || (c > 'z')) && ((c < 'A') || (c > 'Z'))) {
                return null; // Not a valid node name; return null
            }
            int i = pos + 1;
            while (i < len) {
                c = _padString[i];
                if (((c < 'a') || (c > 'z')) && ((c < 'A') || (c > 'Z')) && ((c < '0') || (c > '9')) && (c != '_') && (c != '-') && (c != '.') && (c != ':')) {
                    break;
                }
                ++i;
            }
            // Example: at "div class=x" the result is "div", ending at the space.
            return _padString.Substring(pos, i - pos);
        }

        // For reading attributes
        private void ReadAttributes(XmlElement parent)
        {
            // Reads one attribute per pass. The loop returns at the first spot where no name can
            // start, typically '>' or '/', and leaves the cursor there for ReadNode to inspect.
            while (_pos < _stringLength) {
                // Read attribute name
                ReadWhiteSpace();
                string attributeName = ReadNodeName();
                if (attributeName == null) {
                    return;
                }
                // ReadNodeName does not move the cursor, so it is advanced past the name here.
                _pos += attributeName.Length;

                // Check if we should go to NextAttribute
                ReadWhiteSpace();
                // An attribute name at the very end of input gets its own name as its value, in
                // the same way as a bare attribute.
                if (_pos >= _stringLength) {
                    SetAttribute(parent, attributeName, attributeName);
                    return;
                }
                char c = (_padString[_pos]);
                if (c == '=') { // Handles cases for both e.g. "<option selected=x>" and "<option selected=>"
                    ++_pos;
                    ReadWhiteSpace();
                    if (_pos >= _stringLength) {
                        SetAttribute(parent, attributeName, attributeName);
                        return;
                    }
                    string attributeValue;
                    c = _padString[_pos];
                    // Quoted value: reading stops at the matching quote, at '>', or at an earlier
                    // '<', and that stop char is consumed. Example `href="x.html">` returns
                    // "x.html" and leaves the cursor on the '>'.
                    if ((c == '"') || (c == '\'')) {
                        ++_pos;
                        attributeValue = ReadUntil('>', c);
                        // If another copy of the quote char comes right after the value, one copy
                        // is skipped as well.
                        if ((_pos < _stringLength) && (_padString[_pos] == c)) {
                            ++_pos;
                        }
                    } else if (c == '>'){
                        // For `selected=>` there is no value text; it becomes an empty string
                        // below, and the '>' stays for ReadNode.
                        attributeValue = null;
                    } else {
                        // Unquoted value runs to whitespace or '>'. Example `width=100 height=50`
                        // reads "100", and the loop then picks up "height".
                        attributeValue = ReadWord();
                    }
                    if (attributeValue == null) {
                        attributeValue = "";
                    } else {
                        // Entity expansion applies to attribute values as well as text, so
                        // `title="a&amp;b"` is stored as "a&b" and escaped again by XmlDocument on
                        // output.
                        attributeValue = FixupHtml(attributeValue);
                    }
                    SetAttribute(parent, attributeName, attributeValue);
                } else {
                    // A bare name with no '=', such as `<option selected>`, is stored with its own
                    // name as its value.
                    SetAttribute(parent, attributeName, attributeName);
                }
            }
        }

        // Helper for reading WS (White Space)
        private string ReadWhiteSpace()
        {
            // Consuming counterpart of ReadWS. It returns the whitespace it skipped, or null and
            // an unmoved cursor when there is none.
            string ws = ReadWS();
            if (ws == null) {
                return null;
            }
            _pos += ws.Length;
            return ws;
        }

        // Helper for skipping an ending element; less intrusive than ReadNode() ...
        private void SkipEndingTag (string skipTag)
        {
            // Consumes a closing tag only when its name matches skipTag, ignoring case. Otherwise
            // the cursor goes back, so an enclosing element can claim the tag. Example
            // `<b><i>x</b>`: i's children stop at "</b>", and SkipEndingTag("i") sees "b" and
            // rewinds. Control then returns to b's ReadNode, which consumes "</b>".
            if (((_pos + 1) <= _stringLength) && ((_padString[_pos] == '<') && (_padString[_pos + 1] == '/'))) {
                int oldPos = _pos;
                _pos += 2;
                string tagname = ReadNodeName();
                if (tagname != null) {
                    // Whitespace before the '>' is tolerated, as in "</p  >"; the '>' is consumed
                    // only if it is there.
                    _pos += tagname.Length;
                    ReadWhiteSpace();
                    if (_pos < _stringLength) {
                        if (_padString[_pos] == '>') {
                            ++_pos;
                        }
                    }
                    if (string.Compare(tagname, skipTag, true) == 0) {
                        return;// Skipping...
                    }
                }
                // Restores the position saved before "</", so the closing tag is still unread for
                // the caller.
                _pos = oldPos;
            }
        }

        // Will read a Node right after its '<'.
        // This method is the main engine behind the parsing, and parses a node (or a single text
        // element) and its child nodes.
        private void ReadNode(XmlElement parent)
        {
            // Entered with the cursor just past a '<'. It reads one construct, recursing into
            // children through ReadChildNodes, and returns with the cursor after it.
            int len = _stringLength;
            if (_pos < len) {
                char c = _padString[_pos];
                // "<!" leads to a comment, a CDATA section or a doctype; the '!' is consumed first
                // because ReadSpecialTag matches what follows it.
                if (c == '!') {
                    ++_pos;
                    ReadSpecialTag(parent);
                    return;
                }
                if (c == '?') {
                    ++_pos;
                    ReadProcessingInstruction(parent);
                    return;
                }
                // Reading next tag ...
                string tag = ReadNodeName();
                if (tag != null) {
                    _pos += tag.Length;
                    // The element is appended before its attributes and children are read, so it
                    // is already in place when ReadAttributes and ReadChildNodes fill it.
                    XmlElement tmp = CreateXmlElement(tag);
                    // The upper-cased local name (the part after any prefix) is what the void,
                    // script and closing-tag lists below are checked against.
                    string s = tmp.LocalName.ToUpper();
                    parent.AppendChild(tmp);
                    // Reading attributes...
                    ReadAttributes(tmp);
                    if (_pos < len) {
                        c = _padString[_pos];
                        // '/' after the attributes marks a self-closing tag: no children are read,
                        // and a following '>' is consumed if present.
                        if (c == '/') {
                            // Ending tag
                            ++_pos;
                            if ((_pos < len) && (_padString[_pos] == '>')) {
                                ++_pos;
                            }
                            return;
                        }
                        // Consumes the '>'. If the attributes stopped at some other char, body
                        // reading starts right at that char, which then becomes text.
                        if (c == '>') {
                            ++_pos;
                        }
                        if (_pos >= len) {
                            return;
                        }
                        // Void elements get no children and no closing tag is looked for. The
                        // commas on both sides make the match whole-name only: "B" becomes ",B,",
                        // which the list does not contain, so it is not mistaken for "BR".
                        if (",AREA,BASE,BASEFONT,BR,COL,FRAME,HR,IMG,INPUT,ISINDEX,LINK,META,PARAM,".IndexOf(string.Concat(",", s, ",")) != -1) {
                            return;
                        }
                        if (s == "SCRIPT") {
                            // No further processing at all; grab raw string and parse into script element
                            int tmpLen = _lowerCaseString.IndexOf("</script>", _pos);
                            string locScript;
                            if (tmpLen == -1) {
                                // Without a closing tag, everything to the end of input becomes
                                // script text.
                                locScript = ReadToEnd();
                            } else if (tmpLen == _pos) {
                                locScript = "";
                            } else {
                                locScript = _padString.Substring(_pos, tmpLen - _pos);
                                // Leaves the cursor on "</script>" so that SkipEndingTag below
                                // consumes it.
                                _pos = tmpLen;
                            }
                            // Existing CDATA markers are removed first, so a "]]>" in the script
                            // can't end the new CDATA section early. Each "<!--" becomes "//", and
                            // the body is trimmed before it is wrapped.
                            locScript = locScript.Replace("<![CDATA[", "").Replace ("]]>", "").Trim().Replace("<!--", "//");
                            tmp.AppendChild(_doc.CreateTextNode("\r\n//<![CDATA[\r\n")); // Make JS compliant to XHTML parsers ...
                            // The section content ends with "//", so when written out, the "]]>"
                            // that closes the section follows a JavaScript line comment; the text
                            // node after it holds the matching "]]>" for XHTML readers.
                            tmp.AppendChild(_doc.CreateCDataSection("\r\n" + locScript + "\r\n//"));
                            tmp.AppendChild(_doc.CreateTextNode("]]>\r\n")); // Make JS compliant to XHTML parsers ...
                        } else {
                            // Referring tags could have text and/or tags as part of their body content ...
                            ReadChildNodes(tmp);
                            // Example: "<td></td>" would otherwise be written by XmlDocument as an
                            // empty-element tag with no separate end tag.
                            if ((",APPLET,BUTTON,DEL,FIELDSET,FORM,IFRAME,INS,LABEL,LEGEND,MAP,OBJECT,SCRIPT,TD,TH,".IndexOf(string.Concat(",", s, ",")) != -1) && (tmp.ChildNodes.Count == 0)) {
                                // If no children were found we create and empty string to make
                                // sure we get a closing tag for the given element ...
                                tmp.AppendChild(_doc.CreateTextNode(""));
                            }
                        }
                        // Only a closing tag with this element's name is consumed; others stay
                        // unread so that an ancestor can match them.
                        SkipEndingTag (tag);
                    }
                    return;
                }
            }
            // Example "a <3 b": ReadNodeName rejects '3', so a "<" text node is appended and "3 b"
            // is read as ordinary text on the next pass.
            parent.AppendChild(_doc.CreateTextNode("<")); // Couldn't read node...! Hence, we're creating "<" and continue parsing...
        }

        // Helper for reading until end of text (used for text elements that don't have quotes
        // around their attributes that they should have had :-). Will simply read until next '<'
        private string ReadRawText()
        {
            // Returns "" without moving the cursor at end of input or when the cursor already sits
            // on '<'.
            if (_pos >= _stringLength) {
                return "";// Couldn't read any raw text!
            } else if (_padString[_pos] == '<') {
                return "";
            }
            // Stops before the next '<' without consuming it, so ReadChildNodes or ReadNode sees
            // that '<' next.
            int off = _padString.IndexOf('<', _pos);
            if (off != -1) {
                string retVal = _padString.Substring(_pos, off - _pos);
                _pos = off;
                return retVal;
            }
            // No '<' remains, so the rest of the input is returned and the cursor moves to the
            // end.
            string s = _padString.Substring(_pos);
            _pos = _stringLength;
            return s;
        }

        // Helper for peeking raw text without moving the position; null if there is none
        private string PeekRawText()
        {
            // Look-ahead: ReadRawText runs and the cursor is then restored, so the caller can add
            // only what it actually uses. The builder just holds the result long enough to test
            // its length.
            StringBuilder builder = new StringBuilder();
            int pos = _pos;
            builder.Append(ReadRawText());
            _pos = pos;
            // Null rather than "" means there is no raw text before the next '<' or the end.
            if (builder.Length == 0) {
                return null;
            }
            return builder.ToString();
        }

        // Helper for reading the rest of the string
        private string ReadToEnd()
        {
            // Returns everything from the cursor and leaves the cursor at the end; at or past the
            // end it returns "" and leaves the cursor alone.
            if (_pos < _stringLength) {
                string s = _padString.Substring(_pos);
                _pos = _stringLength;
                return s;
            }
            return "";
        }

        // Helper for creating a new node
        private XmlElement CreateXmlElement(string tagname)
        {
            // Tag names are lowercased, so <DIV> and <div> both become "div" elements.
            tagname = tagname.ToLower();
            XmlElement retVal;
            try {
                if (tagname.IndexOf(':') == -1) {
                    return _doc.CreateElement(tagname);
                } else {
                    // Splits at the first colon. Any further colons in the local part become '-',
                    // so "a:b:c" gives prefix "a" and local name "b-c".
                    string[] tmp = tagname.Split(new char[]{':'}, 2);
                    string loc_node = tmp[0];
                    string loc_element = tmp[1];
                    if (loc_element.IndexOf(':') != -1) {
                        loc_element = loc_element.Replace(':', '-');
                    }
                    // "a:" has an empty local part, so a plain element named after the prefix is
                    // created.
                    if (loc_element == "") {
                        return _doc.CreateElement(loc_node);
                    }
                    // ":b" has an empty prefix, so a plain element "b" is created.
                    if (loc_node == "") {
                        return _doc.CreateElement(loc_element);
                    }
                    // A real prefix gives a namespaced element whose URI is a fixed base with the
                    // prefix appended. Example "o:p" gives prefix "o" and local name "p", so
                    // LocalName (used for the list checks in ReadNode) is "p".
                    retVal = _doc.CreateElement(loc_node, loc_element, "http://unknown/" + loc_node); // Making the namespace URI, unknown
                }
            } catch {
                // If CreateElement throws for a name it rejects, an element named "error" takes
                // its place; the tag's attributes and children are then read onto it, so parsing
                // carries on.
                retVal = _doc.CreateElement("error"); // Just to make sure we don't blow up ...
            }
            return retVal;
        }

        // Helper for reading child nodes
        private void ReadChildNodes(XmlElement parent)
        {
            // Reads text and child nodes into parent until the end of input or a "</", and leaves
            // the cursor on that "</" for the caller to match.
            int len = _stringLength;
            while (_pos < len) {
                char c = _padString[_pos];
                if (c == '<') {
                    // A '<' that is the last char, or that is not followed by '/', is passed to
                    // ReadNode after being consumed; ReadNode turns it into a literal "<" when no
                    // tag follows.
                    if (((_pos + 1) >= len) || (_padString[_pos + 1] != '/')) {
                        ++_pos;
                        ReadNode(parent);
                        continue;
                    }
                    // Returns on "</" without consuming it, so SkipEndingTag or ReadEndingTag can
                    // decide whose closing tag it is.
                    return;
                }
                // Leading whitespace is consumed on its own and kept verbatim. The raw text after
                // it, up to the next '<', is only peeked at first, so its exact length can be
                // added to the cursor.
                string text = ReadWhiteSpace();
                string raw = PeekRawText();
                if (raw != null) {
                    _pos += raw.Length;
                    // Only the non-whitespace part goes through entity expansion. Example "
                    // a&amp;b<x>" gives the text node "  a&b", and the cursor ends on the '<'.
                    parent.AppendChild(_doc.CreateTextNode(text + FixupHtml(raw)));
                } else if (text == null) {
                    ++_pos; // HTML Broken beyond recognition; default to treating '<' as on its own ...
                } else {
                    // Whitespace directly before a '<' or the end of input becomes a text node by
                    // itself.
                    parent.AppendChild(_doc.CreateTextNode(text));
                }
            }
        }

        // For reading just a word, no quotes, no nothing, read until first WS or '>'
        private string ReadWord()
        {
            // Reads an unquoted attribute value: everything from the cursor to the first
            // whitespace or '>', with neither consumed. Quotes, '/' and '<' in between are kept as
            // part of the word.
            int start = _pos;
            while (_pos < _stringLength) {
                char c = _padString[_pos];
                if ((c == '>') || char.IsWhiteSpace(c)) {
                    break;
                }
                ++_pos;
            }
            // Null when the cursor is already on whitespace, on '>' or at the end, meaning nothing
            // was read.
            if (start == _pos) {
                return null; // We didn't read anything...
            }
            return _padString.Substring(start, _pos - start);
        }

        // Will read the ending part </tag>
        private void ReadEndingTag()
        {
            // Consumes a closing tag whatever its name; ParseHtml uses it to drop stray closing
            // tags at the top level. The "</" itself is consumed even when no name follows, so "</
            // >" leaves " >" to be read as text.
            if (((_pos + 1) <= _stringLength) && ((_padString[_pos] == '<') && (_padString[_pos + 1] == '/'))) {
                _pos += 2;
                string tagname = ReadNodeName();
                if (tagname != null) {
                    _pos += tagname.Length;
                    ReadWhiteSpace();
                    if (_pos < _stringLength) {
                        if (_padString[_pos] == '>') {
                            ++_pos;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The main method for your average random HTML untrusted fragment convert ...
        /// </summary>
        /// <param name="element">element to add nodes and attributes to</param>
        /// <param name="xmlstring">the xml string you wish to convert into the above XML element</param>
        public static void ParseHtml (XmlElement element, string xmlstring)
        {
            // Both arguments are required; the checks throw before any state is built.
            if (element == null) {
                throw new ArgumentNullException("element");
            }
            if (xmlstring == null) {
                throw new ArgumentNullException("xmlstring");
            }
            // A fresh instance is made for each call, so the cursor and input never carry over
            // between calls.
            SafeHtmlParser parser = new SafeHtmlParser();
            // Nodes are created by the element's own document, which lets them be appended to that
            // element.
            parser._doc = element.OwnerDocument;
            parser._padString = xmlstring;
            // The lowercased copy is built once here, so script tags can be found regardless of
            // case without lowering the input again for each one.
            parser._lowerCaseString = xmlstring.ToLower();
            parser._stringLength = xmlstring.Length;
            parser._pos = 0;
            // ReadChildNodes stops only at the end of input or at a "</" it can't match.
            // ReadEndingTag then discards that tag, moving the cursor at least two chars each
            // time, so the loop always progresses. Example "a</p>b" yields text nodes "a" and "b".
            while (true) {
                parser.ReadChildNodes(element);
                if (parser._pos >= parser._stringLength) {
                    return;
                }
                parser.ReadEndingTag();
            }
        }

        //
        // The throw away parser constructor ...! makes sure we don't create instances of this type
        //
        private SafeHtmlParser ()
        {}
    }
}
