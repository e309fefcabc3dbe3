using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a timing properties node into JSON (declared from GSDTimingPropertiesXmlReaderImpl).
  /// </summary>
  public interface IGSDTimingPropertiesXmlReader
  {
    JToken ToView(XmlNode propertiesNode, XmlNamespaceManager namespaceManager);
  }
}
