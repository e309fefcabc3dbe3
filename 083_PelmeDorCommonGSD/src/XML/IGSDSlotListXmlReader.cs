using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a slot list node into JSON (declared from GSDSlotListXmlReaderImpl).
  /// </summary>
  public interface IGSDSlotListXmlReader
  {
    JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager);
  }
}
