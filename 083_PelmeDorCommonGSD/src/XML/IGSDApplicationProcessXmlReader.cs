/*
 * Turns an application process XML node into a JSON view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDApplicationProcessXmlReader
  {
    JToken ToView(XmlNode processNode, XmlNamespaceManager namespaceManager);
  }
}
