using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a iodata node into JSON (declared from GSDIODataXmlReaderImpl).
  /// </summary>
  public interface IGSDIODataXmlReader
  {
    JToken ToView(XmlNode dataNode, XmlNamespaceManager namespaceManager);
  }
}
