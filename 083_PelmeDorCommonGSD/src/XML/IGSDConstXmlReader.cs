/*
 * Converts const data XML nodes to JSON: a node list to a JArray, one node to a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDConstXmlReader
  {
    JArray ToView(XmlNodeList dataNodeList, XmlNamespaceManager namespaceManager);

    JToken ToView(XmlNode dataNode, XmlNamespaceManager namespaceManager);
  }
}
