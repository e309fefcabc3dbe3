using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a external text list node into JSON (declared from GSDExternalTextListXmlReaderImpl).
  /// </summary>
  public interface IGSDExternalTextListXmlReader
  {
    JToken ToView(XmlNode param, XmlNamespaceManager namespaceManager);
  }
}
