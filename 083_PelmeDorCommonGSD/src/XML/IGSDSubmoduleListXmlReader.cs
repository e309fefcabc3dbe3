using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a submodule list node into JSON (declared from GSDSubmoduleListXmlReaderImpl).
  /// </summary>
  public interface IGSDSubmoduleListXmlReader
  {
    JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager);
  }
}
