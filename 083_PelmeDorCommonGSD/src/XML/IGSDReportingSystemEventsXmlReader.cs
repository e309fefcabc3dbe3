using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a reporting system events node into JSON (declared from GSDReportingSystemEventsXmlReaderImpl).
  /// </summary>
  public interface IGSDReportingSystemEventsXmlReader
  {
    JToken ToView(XmlNode eventsNode, XmlNamespaceManager namespaceManager);
  }
}
