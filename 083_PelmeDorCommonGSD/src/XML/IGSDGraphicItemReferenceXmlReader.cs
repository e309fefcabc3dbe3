using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a graphic item reference node into JSON (declared from GSDGraphicItemReferenceXmlReaderImpl).
  /// </summary>
  public interface IGSDGraphicItemReferenceXmlReader
  {
    JArray ToView(XmlNodeList referenceNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager);
  }
}
