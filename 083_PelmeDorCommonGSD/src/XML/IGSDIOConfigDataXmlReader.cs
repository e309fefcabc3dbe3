using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a ioconfig data node into JSON (declared from GSDIOConfigDataXmlReaderImpl).
  /// </summary>
  public interface IGSDIOConfigDataXmlReader
  {
    JToken ToView(XmlNode dataNode, XmlNamespaceManager namespaceManager);
  }
}
