/*
 * Converts a data XML node into a JSON view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDDataXmlReader
  {
    JToken ToView(XmlNode dataNode, XmlNamespaceManager namespaceManager);
  }
}
