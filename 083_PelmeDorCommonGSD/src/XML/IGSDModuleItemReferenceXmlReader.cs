using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a module item reference node into JSON (declared from GSDModuleItemReferenceXmlReaderImpl).
  /// </summary>
  public interface IGSDModuleItemReferenceXmlReader
  {
    JArray ToView(XmlNodeList referenceNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager);
  }
}
