using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a iso15745 reference node into JSON (declared from GSDISO15745ReferenceXmlReaderImpl).
  /// </summary>
  public interface IGSDISO15745ReferenceXmlReader
  {
    JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager);
  }
}
