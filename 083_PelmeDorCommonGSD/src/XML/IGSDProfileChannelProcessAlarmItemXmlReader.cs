using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a profile channel process alarm item node into JSON (declared from GSDProfileChannelProcessAlarmItemXmlReaderImpl).
  /// </summary>
  public interface IGSDProfileChannelProcessAlarmItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
