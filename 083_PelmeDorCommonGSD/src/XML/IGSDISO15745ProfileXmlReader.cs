using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a iso15745 profile node into JSON (declared from GSDISO15745ProfileXmlReaderImpl).
  /// </summary>
  public interface IGSDISO15745ProfileXmlReader
  {
    JToken ToView(XmlNode profileNode, XmlNamespaceManager namespaceManager);
  }
}
