using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a rtclass3 properties node into JSON (declared from GSDRTClass3PropertiesXmlReaderImpl).
  /// </summary>
  public interface IGSDRTClass3PropertiesXmlReader
  {
    JToken ToView(XmlNode propertiesNode, XmlNamespaceManager namespaceManager);
  }
}
