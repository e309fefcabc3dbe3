/*
 * Converts energy saving mode XML nodes to JSON: a whole node list becomes a JArray, a single node
 * a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDEnergySavingModeItemXmlReader
  {
    JArray ToView(XmlNodeList modeNodeList, XmlNamespaceManager namespaceManager);

    JToken ToView(XmlNode modeNode, XmlNamespaceManager namespaceManager);
  }
}
