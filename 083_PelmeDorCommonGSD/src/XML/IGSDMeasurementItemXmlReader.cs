using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a measurement item node into JSON (declared from GSDMeasurementItemXmlReaderImpl).
  /// </summary>
  public interface IGSDMeasurementItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
