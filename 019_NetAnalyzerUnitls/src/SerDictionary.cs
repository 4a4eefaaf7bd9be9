/*
 * Extends Dictionary so that XmlSerializer can write and read it through IXmlSerializable.
 * WriteXml emits one Row element per entry, holding a Key and a Value element. Each of those
 * contains the XmlSerializer form of that key or value. ReadXml reads the same layout back and
 * adds each pair to the dictionary. The enclosing element comes from the outer serializer; ReadXml
 * starts positioned on it and consumes both its start and end tags.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml.Schema;
namespace NetAnalyzer.Unitls {
    [Serializable()]
    public class SerDictionary<TKey,TValue> : Dictionary<TKey,TValue>,IXmlSerializable {
        #region Constructor
        public SerDictionary() { }
        #endregion

        #region Methods
        public void WriteXml(XmlWriter write) {
            XmlSerializer keySerializer = new XmlSerializer( typeof( TKey ) );
            XmlSerializer valueSerializer = new XmlSerializer( typeof( TValue ) );

            foreach(KeyValuePair<TKey,TValue> kv in this) {
                write.WriteStartElement( "Row" );
                write.WriteStartElement( "Key" );
                keySerializer.Serialize( write,kv.Key );
                write.WriteEndElement();
                write.WriteStartElement( "Value" );
                valueSerializer.Serialize( write,kv.Value );
                write.WriteEndElement();
                write.WriteEndElement();
            }
        }

        public void ReadXml(XmlReader reader) {
            // A self-closing wrapper element has no end tag, so after stepping past it there is
            // nothing more to read.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();
            if(wasEmpty)
                return;

            XmlSerializer keySerializer = new XmlSerializer( typeof( TKey ) );
            XmlSerializer valueSerializer = new XmlSerializer( typeof( TValue ) );

            // Reads rows until the wrapper's end tag; content in any other shape makes
            // ReadStartElement throw.
            while(reader.NodeType != XmlNodeType.EndElement) {
                reader.ReadStartElement( "Row" );

                reader.ReadStartElement( "Key" );
                TKey k = (TKey)keySerializer.Deserialize( reader );
                reader.ReadEndElement();

                reader.ReadStartElement( "Value" );
                TValue v = (TValue)valueSerializer.Deserialize( reader );
                reader.ReadEndElement();

                reader.ReadEndElement();

                // Add throws on a key already present, so a duplicate key in the XML stops the
                // read.
                this.Add( k,v );
                // Skips whitespace between rows so the loop test sees the next Row or the
                // wrapper's end tag.
                reader.MoveToContent();
            }

            reader.ReadEndElement();
        }

        public XmlSchema GetSchema() {
            return null;
        }
        #endregion
    }
}
