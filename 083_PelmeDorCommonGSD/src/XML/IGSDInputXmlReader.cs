using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a input node into JSON (declared from GSDInputXmlReaderImpl).
  /// </summary>
  public interface IGSDInputXmlReader
  {
    JToken ToView(XmlNode inputNode, XmlNamespaceManager namespaceManager);
  }
}
