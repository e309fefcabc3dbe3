/*
 * Converts a channel diagnosis list XML node into a JSON view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDChannelDiagListXmlReader
  {
    JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager);
  }
}
