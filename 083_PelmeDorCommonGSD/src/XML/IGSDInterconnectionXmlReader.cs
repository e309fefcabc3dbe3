using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a interconnection node into JSON (declared from GSDInterconnectionXmlReaderImpl).
  /// </summary>
  public interface IGSDInterconnectionXmlReader
  {
    JToken ToView(XmlNode interconnectionNode, XmlNamespaceManager namespaceManager);
  }
}
