using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a profienergy node into JSON (declared from GSDPROFIenergyXmlReaderImpl).
  /// </summary>
  public interface IGSDPROFIenergyXmlReader
  {
    JToken ToView(XmlNode energyNode, XmlNamespaceManager namespaceManager);
  }
}
