using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a fieldbus integration slots node into JSON (declared from GSDFieldbusIntegrationSlotsXmlReaderImpl).
  /// </summary>
  public interface IGSDFieldbusIntegrationSlotsXmlReader
  {
    JToken ToView(XmlNode slotsNode, XmlNamespaceManager namespaceManager);
  }
}
