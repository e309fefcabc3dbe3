using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a useable submodules node into JSON (declared from GSDUseableSubmodulesXmlReaderImpl).
  /// </summary>
  public interface IGSDUseableSubmodulesXmlReader
  {
    JToken ToView(XmlNode modulesNode, XmlNamespaceManager namespaceManager);
  }
}
