using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a media redundancy node into JSON (declared from GSDMediaRedundancyXmlReaderImpl).
  /// </summary>
  public interface IGSDMediaRedundancyXmlReader
  {
    JToken ToView(XmlNode redundancyNode, XmlNamespaceManager namespaceManager);
  }
}
