using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a profile ext channel process alarm item node into JSON (declared from GSDProfileExtChannelProcessAlarmItemXmlReaderImpl).
  /// </summary>
  public interface IGSDProfileExtChannelProcessAlarmItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
