using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a unit diag type list node into JSON (declared from GSDUnitDiagTypeListXmlReaderImpl).
  /// </summary>
  public interface IGSDUnitDiagTypeListXmlReader
  {
    JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager);
  }
}
