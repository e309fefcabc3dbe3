using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a parameter reference node into JSON (declared from GSDParameterReferenceXmlReaderImpl).
  /// </summary>
  public interface IGSDParameterReferenceXmlReader
  {
    JArray ToView(XmlNodeList referenceNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager);
  }
}
