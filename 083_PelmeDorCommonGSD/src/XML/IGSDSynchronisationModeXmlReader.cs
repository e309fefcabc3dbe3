using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a synchronisation mode node into JSON (declared from GSDSynchronisationModeXmlReaderImpl).
  /// </summary>
  public interface IGSDSynchronisationModeXmlReader
  {
    JToken ToView(XmlNode modeNode, XmlNamespaceManager namespaceManager);
  }
}
