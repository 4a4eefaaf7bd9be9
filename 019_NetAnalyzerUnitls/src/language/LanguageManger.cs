/*
 * Writes and reads language XML files whose LangContent entries are keyed by the public field
 * names of LanguageMode. The two-list Builder emits a Lang root containing Version, LangType and
 * LangContentData, and pairs ids with texts by position. The one-list overload takes the ids from
 * LanguageMode's fields, in reflection order. GetLanguage checks that the file exists, then
 * LoadXml fills a new LanguageMode by looking up each field name's entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace NetAnalyzer.Unitls.language
{
    public class LanguageManger
    {
        public XmlDocument Builder(List<string> idList, List<string> languageList, string langType)
        {
            //创建XmlDocument文档
            XmlDocument xmlDoc = new XmlDocument();
            //在xmlDoc创建XmlDeclaration
            XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            //将XmlDeclaration添加进xmlDoc文档中
            xmlDoc.AppendChild(xmldecl);
            //创建根节点
            XmlElement xmlRootElement = xmlDoc.CreateElement("Lang");
            //创建子节点
            XmlElement xmlNode = xmlDoc.CreateElement("Version");
            xmlNode.InnerText = Versioning.AssemblyVersionInfo.GetAssemblyVersion();
            xmlRootElement.AppendChild(xmlNode);
            XmlElement xmlNode2 = xmlDoc.CreateElement("LangType");
            xmlNode2.InnerText = langType;
            xmlRootElement.AppendChild(xmlNode2);
            //创建root的子节点
            XmlElement xmlRoot = xmlDoc.CreateElement("LangContentData");
            // The loop runs over idList. languageList needs at least as many entries, or indexing
            // throws, and any extra texts are ignored.
            for (int i = 0; i < idList.Count; i++)
            {
                XmlElement node = xmlDoc.CreateElement("LangContent");
                node.SetAttribute("id", idList[i]);
                node.InnerText = languageList[i];
                xmlRoot.AppendChild(node);
            }
            xmlRootElement.AppendChild(xmlRoot);
            //将root添加到xmlDoc文档中
            xmlDoc.AppendChild(xmlRootElement);

            return xmlDoc;
        }

        public XmlDocument Builder(List<string> LanguangeList ,string langType)
        {
            FieldInfo[] fi = typeof(LanguageMode).GetFields();
            // Each text is matched to a field only by position. A count mismatch returns null
            // instead of building a partial document.
            if (fi.Length != LanguangeList.Count)
            {
                return null;
            }
            List<string> vs = new List<string>();
            foreach (FieldInfo info in fi)
            {
                vs.Add(info.Name);
            }
            return Builder(vs, LanguangeList, langType);
        }

        private LanguageMode LoadXml(string path)
        {
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as DTDs referenced by
            // the file.
            xmldoc.XmlResolver = null;
            xmldoc.Load(path);
            LanguageMode language = new LanguageMode();


            FieldInfo[] fi = typeof (LanguageMode).GetFields();
            foreach (FieldInfo info in fi)
            {
                // A field with no matching entry keeps its default value, and "null" is written to
                // the console.
                XmlNode root = xmldoc.SelectSingleNode("Lang/LangContentData/LangContent[@id='" + info.Name + "']");
                if (root != null)
                {
                    string pp = root.InnerText;

                    info.SetValue(language, pp);
                }
                else
                {
                    System.Console.Write("null");
                }
            }

            return language;
        }

        public LanguageMode GetLanguage(string path)
        {
            // A missing file gives null rather than an exception, while errors raised while
            // loading or parsing reach the caller.
            if (System.IO.File.Exists(path))
            {
                try
                {
                    return LoadXml(path);

                }
                catch (Exception e)
                {
                    throw e;
                }

            }

            else
            {

                return null;
            }
        }
    }
}
