using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a isochrone mode node into JSON (declared from GSDIsochroneModeXmlReaderImpl).
  /// </summary>
  public interface IGSDIsochroneModeXmlReader
  {
    JToken ToView(XmlNode modeNode, XmlNamespaceManager namespaceManager);
  }
}
