using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a fparameter record data item node into JSON (declared from GSDFParameterRecordDataItemXmlReaderImpl).
  /// </summary>
  public interface IGSDFParameterRecordDataItemXmlReader
  {
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
