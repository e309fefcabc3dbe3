using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a profile body node into JSON (declared from GSDProfileBodyXmlReaderImpl).
  /// </summary>
  public interface IGSDProfileBodyXmlReader
  {
    JToken ToView(XmlNode bodyNode, XmlNamespaceManager namespaceManager);
  }
}
