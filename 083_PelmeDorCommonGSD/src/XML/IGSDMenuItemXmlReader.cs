using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a menu item node into JSON (declared from GSDMenuItemXmlReaderImpl).
  /// </summary>
  public interface IGSDMenuItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
