using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a measurement value node into JSON (declared from GSDMeasurementValueXmlReaderImpl).
  /// </summary>
  public interface IGSDMeasurementValueXmlReader
  {
    JArray ToView(XmlNodeList valueNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode valueNode, XmlNamespaceManager namespaceManager);
  }
}
