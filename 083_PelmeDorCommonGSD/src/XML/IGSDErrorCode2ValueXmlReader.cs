/*
 * Converts an ErrorCode2 value XML node into a JSON view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDErrorCode2ValueXmlReader
  {
    JToken ToView(XmlNode valueNode, XmlNamespaceManager namespaceManager);
  }
}
