using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a language node into JSON (declared from GSDLanguageXmlReaderImpl).
  /// </summary>
  public interface IGSDLanguageXmlReader
  {
    JArray ToView(XmlNodeList param, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode param, XmlNamespaceManager namespaceManager);
  }
}
