using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a graphics list node into JSON (declared from GSDGraphicsListXmlReaderImpl).
  /// </summary>
  public interface IGSDGraphicsListXmlReader
  {
    JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager);
  }
}
