using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a request node into JSON (declared from GSDRequestXmlReaderImpl).
  /// </summary>
  public interface IGSDRequestXmlReader
  {
    JArray ToView(XmlNodeList requestNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode requestNode, XmlNamespaceManager namespaceManager);
  }
}
