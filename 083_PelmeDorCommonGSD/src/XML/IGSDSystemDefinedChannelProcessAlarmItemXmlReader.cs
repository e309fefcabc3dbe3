using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a system defined channel process alarm item node into JSON (declared from GSDSystemDefinedChannelProcessAlarmItemXmlReaderImpl).
  /// </summary>
  public interface IGSDSystemDefinedChannelProcessAlarmItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
