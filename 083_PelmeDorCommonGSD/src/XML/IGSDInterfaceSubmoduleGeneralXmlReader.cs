using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a interface submodule general node into JSON (declared from GSDInterfaceSubmoduleGeneralXmlReaderImpl).
  /// </summary>
  public interface IGSDInterfaceSubmoduleGeneralXmlReader
  {
    JToken ToView(XmlNode generalNode, XmlNamespaceManager namespaceManager);
  }
}
