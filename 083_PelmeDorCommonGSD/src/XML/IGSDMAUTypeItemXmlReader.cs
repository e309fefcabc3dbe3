using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a mautype item node into JSON (declared from GSDMAUTypeItemXmlReaderImpl).
  /// </summary>
  public interface IGSDMAUTypeItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
