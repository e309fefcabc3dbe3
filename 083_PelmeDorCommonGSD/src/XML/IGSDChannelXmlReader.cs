/*
 * Converts channel XML nodes to JSON: a node list to a JArray, one node to a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDChannelXmlReader
  {
    JArray ToView(XmlNodeList channelNodeList, XmlNamespaceManager namespaceManager);

    JToken ToView(XmlNode channelNode, XmlNamespaceManager namespaceManager);
  }
}
