using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a slot group node into JSON (declared from GSDSlotGroupXmlReaderImpl).
  /// </summary>
  public interface IGSDSlotGroupXmlReader
  {
    JArray ToView(XmlNodeList groupNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode groupNode, XmlNamespaceManager namespaceManager);
  }
}
