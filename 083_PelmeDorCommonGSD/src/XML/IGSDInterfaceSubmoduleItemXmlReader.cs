using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a interface submodule item node into JSON (declared from GSDInterfaceSubmoduleItemXmlReaderImpl).
  /// </summary>
  public interface IGSDInterfaceSubmoduleItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
