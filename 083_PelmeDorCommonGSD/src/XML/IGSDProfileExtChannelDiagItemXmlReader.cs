using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a profile ext channel diag item node into JSON (declared from GSDProfileExtChannelDiagItemXmlReaderImpl).
  /// </summary>
  public interface IGSDProfileExtChannelDiagItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
