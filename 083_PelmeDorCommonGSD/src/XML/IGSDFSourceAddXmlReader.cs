using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a fsource add node into JSON (declared from GSDFSourceAddXmlReaderImpl).
  /// </summary>
  public interface IGSDFSourceAddXmlReader
  {
    JToken ToView(XmlNode sourceNode, XmlNamespaceManager namespaceManager);
  }
}
