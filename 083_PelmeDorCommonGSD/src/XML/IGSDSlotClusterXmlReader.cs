using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a slot cluster node into JSON (declared from GSDSlotClusterXmlReaderImpl).
  /// </summary>
  public interface IGSDSlotClusterXmlReader
  {
    JToken ToView(XmlNode clusterNode, XmlNamespaceManager namespaceManager);
  }
}
