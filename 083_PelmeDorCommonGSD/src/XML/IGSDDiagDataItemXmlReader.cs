/*
 * Converts diagnosis data item XML nodes to JSON: a whole node list becomes a JArray, a single
 * node a JToken.
 */
using NLog;
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDDiagDataItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);

    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
