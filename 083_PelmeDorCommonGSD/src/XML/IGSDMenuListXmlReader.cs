using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a menu list node into JSON (declared from GSDMenuListXmlReaderImpl).
  /// </summary>
  public interface IGSDMenuListXmlReader
  {
    JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager);
  }
}
