using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a ext channel process alarm item node into JSON (declared from GSDExtChannelProcessAlarmItemXmlReaderImpl).
  /// </summary>
  public interface IGSDExtChannelProcessAlarmItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
