using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a text node into JSON (declared from GSDTextXmlReaderImpl).
  /// </summary>
  public interface IGSDTextXmlReader
  {
    JArray ToView(XmlNodeList param, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode param, XmlNamespaceManager namespaceManager);
  }
}
