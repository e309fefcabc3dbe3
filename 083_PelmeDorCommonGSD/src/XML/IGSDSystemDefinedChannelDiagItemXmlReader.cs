using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a system defined channel diag item node into JSON (declared from GSDSystemDefinedChannelDiagItemXmlReaderImpl).
  /// </summary>
  public interface IGSDSystemDefinedChannelDiagItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
