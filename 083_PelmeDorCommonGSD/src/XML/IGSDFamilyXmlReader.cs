using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a family node into JSON (declared from GSDFamilyXmlReaderImpl).
  /// </summary>
  public interface IGSDFamilyXmlReader
  {
    JToken ToView(XmlNode familyNode, XmlNamespaceManager namespaceManager);
  }
}
