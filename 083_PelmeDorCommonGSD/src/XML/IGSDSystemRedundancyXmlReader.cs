using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a system redundancy node into JSON (declared from GSDSystemRedundancyXmlReaderImpl).
  /// </summary>
  public interface IGSDSystemRedundancyXmlReader
  {
    JToken ToView(XmlNode redundancyNode, XmlNamespaceManager namespaceManager);
  }
}
