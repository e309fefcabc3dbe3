using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a fi par crc node into JSON (declared from GSDFiParCRCXmlReaderImpl).
  /// </summary>
  public interface IGSDFiParCRCXmlReader
  {
    JToken ToView(XmlNode crcNode, XmlNamespaceManager namespaceManager);
  }
}
