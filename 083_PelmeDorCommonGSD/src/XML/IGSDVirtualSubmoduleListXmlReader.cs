using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a virtual submodule list node into JSON (declared from GSDVirtualSubmoduleListXmlReaderImpl).
  /// </summary>
  public interface IGSDVirtualSubmoduleListXmlReader
  {
    JToken ToView(XmlNode listNode,XmlNamespaceManager namespaceManager);
  }
}
