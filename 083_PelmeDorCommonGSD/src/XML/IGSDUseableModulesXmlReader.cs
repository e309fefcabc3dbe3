using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a useable modules node into JSON (declared from GSDUseableModulesXmlReaderImpl).
  /// </summary>
  public interface IGSDUseableModulesXmlReader
  {
    JToken ToView(XmlNode modulesNode, XmlNamespaceManager namespaceManager);
  }
}
