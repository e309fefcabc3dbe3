using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a ext channel process alarm list node into JSON (declared from GSDExtChannelProcessAlarmListXmlReaderImpl).
  /// </summary>
  public interface IGSDExtChannelProcessAlarmListXmlReader
  {
    JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager);
  }
}
