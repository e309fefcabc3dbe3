using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a fpassivation node into JSON (declared from GSDFPassivationXmlReaderImpl).
  /// </summary>
  public interface IGSDFPassivationXmlReader
  {
    JToken ToView(XmlNode passivationNode, XmlNamespaceManager namespaceManager);
  }
}
