using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a quality node into JSON (declared from GSDQualityXmlReaderImpl).
  /// </summary>
  public interface IGSDQualityXmlReader
  {
    JToken ToView(XmlNode qualityNode, XmlNamespaceManager namespaceManager);
  }
}
