using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a fcrclength node into JSON (declared from GSDFCRCLengthXmlReaderImpl).
  /// </summary>
  public interface IGSDFCRCLengthXmlReader
  {
    JToken ToView(XmlNode crcNode, XmlNamespaceManager namespaceManager);
  }
}
