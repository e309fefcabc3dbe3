using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a mautype list node into JSON (declared from GSDMAUTypeListXmlReaderImpl).
  /// </summary>
  public interface IGSDMAUTypeListXmlReader
  {
    JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager);
  }
}
