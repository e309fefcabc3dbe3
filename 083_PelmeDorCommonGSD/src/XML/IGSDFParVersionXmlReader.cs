using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a fpar version node into JSON (declared from GSDFParVersionXmlReaderImpl).
  /// </summary>
  public interface IGSDFParVersionXmlReader
  {
    JToken ToView(XmlNode versionNode, XmlNamespaceManager namespaceManager);
  }
}
