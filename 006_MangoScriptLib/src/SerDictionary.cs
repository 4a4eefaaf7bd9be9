/*
 * Dictionary that XmlSerializer can handle through IXmlSerializable: WriteXml emits each entry,
 * and ReadXml reads the same layout back, adding entries to the existing contents.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace MangoScriptLib
{
    /// <summary>
    /// xml序列化字典
    /// </summary>
    [Serializable]
    public class SerDictionary<TKey, TValue>
           : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public SerDictionary()
        {
        }

        /// <summary>
        /// Each pair becomes
        /// &lt;SerializableDictionary&gt;&lt;key&gt;…&lt;/key&gt;&lt;value&gt;…&lt;/value&gt;&lt;/SerializableDictionary&gt;.
        /// Key and value are written by an XmlSerializer for their declared types, so each carries
        /// that serializer's own root element inside key and value. The enclosing element is
        /// written by the caller.
        /// </summary>
        public void WriteXml(XmlWriter write)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            foreach (KeyValuePair<TKey, TValue> keyValue in this)
            {
                write.WriteStartElement("SerializableDictionary");
                write.WriteStartElement("key");

                keySerializer.Serialize(write, keyValue.Key);
                write.WriteEndElement();
                write.WriteStartElement("value");

                valueSerializer.Serialize(write, keyValue.Value);
                write.WriteEndElement();

                write.WriteEndElement();
            }
        }

        public void ReadXml(XmlReader reader)
        {
            // Steps past the wrapper start element. An empty element such as <X/> has no end
            // element to reach, so reading stops right after it.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();
            if (wasEmpty)
            {
                return;
            }
            XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

            // Reads entries until the wrapper's end element, with MoveToContent skipping
            // whitespace between entries. A repeated key makes Add throw, since entries are added
            // rather than overwritten.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("SerializableDictionary");
                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadEndElement();
                this.Add(key, value);
                reader.MoveToContent();
            }
            // Consumes the wrapper's end element so that the caller continues after this
            // dictionary.
            reader.ReadEndElement();
        }

        public XmlSchema GetSchema()  { return (null); }
    }


}
