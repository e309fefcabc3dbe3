/*
 * Converts diagnosis reference XML nodes to JSON: a whole node list becomes a JArray, a single
 * node a JToken.
 */
using NLog;
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDDiagReferenceXmlReader
  {
    JArray ToView(XmlNodeList referenceNodeList, XmlNamespaceManager namespaceManager);

    JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager);
  }
}
