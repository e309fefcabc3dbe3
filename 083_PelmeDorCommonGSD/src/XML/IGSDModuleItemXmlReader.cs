using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a module item node into JSON (declared from GSDModuleItemXmlReaderImpl).
  /// </summary>
  public interface IGSDModuleItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
