using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a menu reference node into JSON (declared from GSDMenuReferenceXmlReaderImpl).
  /// </summary>
  public interface IGSDMenuReferenceXmlReader
  {
    JArray ToView(XmlNodeList referenceNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager);
  }
}
