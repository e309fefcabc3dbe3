using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a profile header node into JSON (declared from GSDProfileHeaderXmlReaderImpl).
  /// </summary>
  public interface IGSDProfileHeaderXmlReader
  {
    JToken ToView(XmlNode headerNode, XmlNamespaceManager namespaceManager);
  }
}
