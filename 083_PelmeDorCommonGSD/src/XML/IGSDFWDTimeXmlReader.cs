using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a fwdtime node into JSON (declared from GSDFWDTimeXmlReaderImpl).
  /// </summary>
  public interface IGSDFWDTimeXmlReader
  {
    JToken ToView(XmlNode timeNode, XmlNamespaceManager namespaceManager);
  }
}
