using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a reference node into JSON (declared from GSDReferenceXmlReaderImpl).
  /// </summary>
  public interface IGSDReferenceXmlReader
  {
    JArray ToView(XmlNodeList referenceNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager);
  }
}
