using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a fpar crc node into JSON (declared from GSDFParCRCXmlReaderImpl).
  /// </summary>
  public interface IGSDFParCRCXmlReader
  {
    JToken ToView(XmlNode crcNode, XmlNamespaceManager namespaceManager);
  }
}
