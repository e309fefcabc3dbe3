using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a observer node into JSON (declared from GSDObserverXmlReaderImpl).
  /// </summary>
  public interface IGSDObserverXmlReader
  {
    JArray ToView(XmlNodeList observerNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode observerNode, XmlNamespaceManager namespaceManager);
  }
}
