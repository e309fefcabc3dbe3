using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a virtual submodule item node into JSON (declared from GSDVirtualSubmoduleItemXmlReaderImpl).
  /// </summary>
  public interface IGSDVirtualSubmoduleItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
