using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a fdest add node into JSON (declared from GSDFDestAddXmlReaderImpl).
  /// </summary>
  public interface IGSDFDestAddXmlReader
  {
    JToken ToView(XmlNode destNode, XmlNamespaceManager namespaceManager);
  }
}
