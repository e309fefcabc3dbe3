using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a system defined submodule list node into JSON (declared from GSDSystemDefinedSubmoduleListXmlReaderImpl).
  /// </summary>
  public interface IGSDSystemDefinedSubmoduleListXmlReader
  {
    JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager);
  }
}
