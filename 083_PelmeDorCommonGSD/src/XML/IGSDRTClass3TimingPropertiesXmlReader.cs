using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a rtclass3 timing properties node into JSON (declared from GSDRTClass3TimingPropertiesXmlReaderImpl).
  /// </summary>
  public interface IGSDRTClass3TimingPropertiesXmlReader
  {
    JToken ToView(XmlNode propertiesNode, XmlNamespaceManager namespaceManager);
  }
}
