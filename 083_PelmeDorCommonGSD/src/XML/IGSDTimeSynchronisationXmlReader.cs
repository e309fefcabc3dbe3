using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a time synchronisation node into JSON (declared from GSDTimeSynchronisationXmlReaderImpl).
  /// </summary>
  public interface IGSDTimeSynchronisationXmlReader
  {
    JToken ToView(XmlNode synchronisationNode, XmlNamespaceManager namespaceManager);
  }
}
