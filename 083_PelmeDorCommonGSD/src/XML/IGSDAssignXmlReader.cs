/*
 * Converts assign XML nodes to JSON: a node list to a JArray, one node to a JToken, each with a
 * namespace manager.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDAssignXmlReader
  {
    JArray ToView(XmlNodeList assignNodeList, XmlNamespaceManager namespaceManager);

    JToken ToView(XmlNode assignNode, XmlNamespaceManager namespaceManager);
  }
}
