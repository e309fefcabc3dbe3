using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a output node into JSON (declared from GSDOutputXmlReaderImpl).
  /// </summary>
  public interface IGSDOutputXmlReader
  {
    JToken ToView(XmlNode outputNode, XmlNamespaceManager namespaceManager);
  }
}
