using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a profile unit diag type item node into JSON (declared from GSDProfileUnitDiagTypeItemXmlReaderImpl).
  /// </summary>
  public interface IGSDProfileUnitDiagTypeItemXmlReader
  {
    JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager);
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
