/*
 * Converts bit data item XML nodes to JSON: a node list to a JArray, one node to a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDBitDataItemXmlReader
  {
    JArray ToView(XmlNodeList nodeList, XmlNamespaceManager namespaceManager);

    JToken ToView(XmlNode node, XmlNamespaceManager namespaceManager);
  }
}
