using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a slot groups node into JSON (declared from GSDSlotGroupsXmlReaderImpl).
  /// </summary>
  public interface IGSDSlotGroupsXmlReader
  {
    JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager);
  }
}
