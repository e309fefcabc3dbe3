using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a fsil node into JSON (declared from GSDFSILXmlReaderImpl).
  /// </summary>
  public interface IGSDFSILXmlReader
  {
    JToken ToView(XmlNode silNode, XmlNamespaceManager namespaceManager);
  }
}
