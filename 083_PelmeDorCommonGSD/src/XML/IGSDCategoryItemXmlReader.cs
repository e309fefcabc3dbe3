/*
 * Converts category item XML nodes to JSON: a node list to a JArray, one node to a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDCategoryItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);

    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
