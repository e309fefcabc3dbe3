using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a fblock id node into JSON (declared from GSDFBlockIDXmlReaderImpl).
  /// </summary>
  public interface IGSDFBlockIDXmlReader
  {
    JToken ToView(XmlNode blockNode, XmlNamespaceManager namespaceManager);
  }
}
