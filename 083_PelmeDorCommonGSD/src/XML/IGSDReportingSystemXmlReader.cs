using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a reporting system node into JSON (declared from GSDReportingSystemXmlReaderImpl).
  /// </summary>
  public interface IGSDReportingSystemXmlReader
  {
    JToken ToView(XmlNode systemNode, XmlNamespaceManager namespaceManager);
  }
}
