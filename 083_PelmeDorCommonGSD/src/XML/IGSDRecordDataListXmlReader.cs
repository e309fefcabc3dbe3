using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a record data list node into JSON (declared from GSDRecordDataListXmlReaderImpl).
  /// </summary>
  public interface IGSDRecordDataListXmlReader
  {
    JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager);
  }
}
