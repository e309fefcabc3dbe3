/*
 * Declares WriteNode, which writes a database token into an existing node and returns nothing.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface IDataBaseXmlWriter
    {

        void WriteNode(XmlDocument doc, XmlNode node, JToken dbJToken);

    }
}
