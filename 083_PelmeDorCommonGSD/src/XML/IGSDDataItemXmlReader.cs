/*
 * Converts data item XML nodes to JSON: a whole node list becomes a JArray, a single node a
 * JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDDataItemXmlReader
  {
    JArray ToView(XmlNodeList dataItemNodeList, XmlNamespaceManager namespaceManager);

    JToken ToView(XmlNode dataItemNode, XmlNamespaceManager namespaceManager);
  }
}
