using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a fchecki par node into JSON (declared from GSDFCheckiParXmlReaderImpl).
  /// </summary>
  public interface IGSDFCheckiParXmlReader
  {
    JToken ToView(XmlNode checkNode, XmlNamespaceManager namespaceManager);
  }
}
